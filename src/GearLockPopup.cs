/*
 * Popup whose three choices each hide it first, then either stop there, start the stage anyway, or
 * open the garage from stage select.
 */
using UnityEngine;

public class GearLockPopup : MonoBehaviour
{
	public StageMenu stageMenu;

	public void BackToMenu ()
	{
		Hide ();
	}

	public void RaceAnyway ()
	{
		Hide ();
		stageMenu.PlayStage ();
	}

	public void Upgrade ()
	{
		Hide ();
		MenuController.instance.OpenGarageFromStageSelect ();
	}

	public void Hide ()
	{
		gameObject.SetActive (false);
	}
}
