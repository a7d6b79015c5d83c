using UnityEngine;

/// <summary>
/// Tilt steering: currentInput is the device's sideways tilt, -1 (left) to 1 (right), read each frame;
/// a tilt inside PlayerCarControl.deadZone gives 0.
/// </summary>
public class GyroControl : MonoBehaviour
{
    public static GyroControl Instance;

    public float currentInput;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        float tilt = Mathf.Clamp(Input.acceleration.x, -1f, 1f);
        currentInput = Mathf.Abs(tilt) < PlayerCarControl.deadZone ? 0f : tilt;
    }
}
