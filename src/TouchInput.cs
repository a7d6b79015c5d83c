using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The touch input, held by the camera that sees the buttons: a finger's press goes to the Touchable or
/// Multitouchable of the nearest enabled collider under it (one in front shields those behind), and so do
/// its drags and its release.
/// </summary>
public class TouchInput : MonoBehaviour
{
    private readonly Dictionary<int, GameObject> _Touched = new Dictionary<int, GameObject>();

    private void Update()
    {
        Camera view = GetComponent<Camera>();
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                bool found = Physics.Raycast(view.ScreenPointToRay(touch.position), out RaycastHit hit, view.farClipPlane, -1);
                _Touched[touch.fingerId] = found ? hit.collider.gameObject : null;
            }
            GameObject touched;
            if (!_Touched.TryGetValue(touch.fingerId, out touched) || !touched)
            {
                continue;
            }
            Touchable button = touched.GetComponent<Touchable>();
            Multitouchable multi = touched.GetComponent<Multitouchable>();
            if (touch.phase == TouchPhase.Began)
            {
                if (button) button.OnTouchDown(touch.position);
                if (multi) multi.OnTouchDown(touch.position);
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                if (button) button.OnTouchDrag(touch.position);
                if (multi) multi.OnTouchDrag(touch.position);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                _Touched.Remove(touch.fingerId);
                if (button) button.OnTouchUp();
                if (multi) multi.OnTouchUp();
            }
        }
    }
}
