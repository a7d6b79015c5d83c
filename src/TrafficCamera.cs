/*
 * Exposes one camera's far clip plane to static callers, with the most recently enabled instance
 * supplying the camera.
 */
using UnityEngine;

public class TrafficCamera : MonoBehaviour
{
    private static Camera s_Camera;
    
    void OnEnable()
    {
        s_Camera = GetComponent<Camera>();
    }

    public static void SetFarClipPlane(float distance)
    {
        // Before any instance is enabled, the call does nothing.
        if (s_Camera == null)
        {
            return;
        }

        if (s_Camera.farClipPlane == distance)
        {
            return;
        }

        s_Camera.farClipPlane = distance;
    }

    public static float GetFarClipPlane()
    {
        if (s_Camera == null)
        {
            // Returns 0 when no camera is registered.
            return 0f;
        }

        return s_Camera.farClipPlane;
    }
}
