/*
 * A lockable scene button: tapping it asks the controller to select the scene when it is
 * available, or to buy it when it is locked.
 */
using UnityEngine;

public class SceneButton : LockButton
{
    public SceneSelectController sceneController;
    public Global.SceneType sceneType;
    public Renderer scenePlaceholder;
	
	public override void OnTouchUp () {
        if (available)
            sceneController.SelectScene(this);
        else
            sceneController.BuyScene(this);
    }
}
