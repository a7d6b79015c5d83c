/*
 * Shows the player's life count and refreshes it whenever PlayerCarControl raises LifeEdit while
 * enabled. The box is hidden in daily races, on story stage 0, or when remote config turns revive
 * off.
 */
using UnityEngine;

public class LifesObjectives : MonoBehaviour
{
	public TextMesh text;
	public GameObject box;

	void OnEnable()
	{
		if(Global.playModeType==Global.PlayModeType.daily_race || 
			(StageController.s_currentStageID == 0 &&
			 Global.isStoryMode) ||
			!FirebaseRemoteConfig.revive_global)
		{
			box.gameObject.SetActive(false);
		}
		else
		{
			box.gameObject.SetActive(true);
		}

		PlayerCarControl.LifeEdit += LifeEdit;
		// Fills the label at once rather than waiting for the first event.
		LifeEdit();
	}

	void OnDisable()
	{
		PlayerCarControl.LifeEdit -= LifeEdit;
	}

	void LifeEdit()
	{
		text.text = PlayerCarControl.LifeAmount.ToString();
	}
}
