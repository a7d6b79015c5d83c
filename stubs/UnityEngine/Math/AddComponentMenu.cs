// Stand-in for Unity's AddComponentMenu.
using System;

namespace UnityEngine
{
    /// <summary>Where a component appears in the editor's component menu.</summary>
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
