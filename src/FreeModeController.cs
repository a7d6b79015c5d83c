using UnityEngine;

/// <summary>
/// The free-ride screen.
/// </summary>
public class FreeModeController : MonoBehaviour
{
}
