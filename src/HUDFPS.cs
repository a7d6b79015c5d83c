/*
 * An empty component listed under the Utilities/HUDFPS add-component menu entry.
 */
using UnityEngine;

[AddComponentMenu("Utilities/HUDFPS")]
public class HUDFPS : MonoBehaviour
{
}
