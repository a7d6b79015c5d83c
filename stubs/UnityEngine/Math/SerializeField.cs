// Stand-in for Unity's SerializeField.
using System;

namespace UnityEngine
{
    /// <summary>Marks a private field as saved and shown in the inspector.</summary>
    public sealed class SerializeField : Attribute
    {
    }
}
