// Stand-in for Unity's HideInInspector.
using System;

namespace UnityEngine
{
    /// <summary>Hides a public field from the inspector.</summary>
    public sealed class HideInInspector : Attribute
    {
    }
}
