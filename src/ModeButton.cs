/*
 * On touch release, stores this button's play mode as the global mode. It then opens the free-ride
 * screen for free mode and the scene select for every other mode.
 */
using UnityEngine;

public class ModeButton : Touchable
{
	public MenuController menuController;
	public FreeModeController gameModeController;
	public Global.PlayModeType playModeType;

	public override void OnTouchUp ()
	{
		if (playModeType == Global.PlayModeType.free_mode) {
			Global.playModeType = playModeType;
			menuController.OpenFreeRide ();
		} else {
			Global.playModeType = playModeType;
			menuController.OpenSceneSelect ();
		}
	}
}
