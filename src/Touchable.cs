using UnityEngine;

/// <summary>
/// Single-touch button base: the touch input calls these on the touched object; a release is a tap.
/// </summary>
public class Touchable : MonoBehaviour
{
    public virtual void OnTouchDown(Vector2 touchPos)
    {
    }

    public virtual void OnTouchDrag(Vector2 touchPos)
    {
    }

    public virtual void OnTouchUp()
    {
    }
}
