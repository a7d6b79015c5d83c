// Stand-in for Unity's HeaderAttribute.
using System;

namespace UnityEngine
{
    /// <summary>A heading shown above fields in the inspector.</summary>
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
