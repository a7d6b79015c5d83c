using UnityEngine;

/// <summary>
/// Keeps its object (the car's front lights) at the same distance along x from xTarget.
/// </summary>
public class XPosChanger : MonoBehaviour
{
    public Transform xTarget;

    float offset;

    void Start()
    {
        if (xTarget)
            offset = transform.position.x - xTarget.position.x;
    }

    void LateUpdate()
    {
        if (!xTarget)
            return;
        Vector3 pos = transform.position;
        pos.x = xTarget.position.x + offset;
        transform.position = pos;
    }
}
