using UnityEngine;

/// <summary>
/// A race button: a tap sends its method name to its target object.
/// </summary>
public class GameButton : Touchable
{
    public GameObject target;
    public string methodName;

    public override void OnTouchUp()
    {
        target.SendMessage(methodName);
    }
}
