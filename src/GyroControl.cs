using UnityEngine;

/// <summary>
/// Tilt steering: currentInput is the device's tilt, -1 (left) to 1 (right), set by the device.
/// </summary>
public class GyroControl : MonoBehaviour
{
    public static GyroControl Instance;

    public float currentInput;

    void Awake()
    {
        Instance = this;
    }
}
