// Stand-in for Unity's RangeAttribute.
using System;

namespace UnityEngine
{
    /// <summary>The range an inspector slider gives a number field.</summary>
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
