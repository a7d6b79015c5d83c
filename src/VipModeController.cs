using UnityEngine;

/// <summary>The VIP mode of a race.</summary>
public class VipModeController : MonoBehaviour
{
    public static float stageTime = 60f;
    public bool finish;
}
