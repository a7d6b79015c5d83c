// Stand-in for Unity's LayerMask: layer names and numbers.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Layer names: "Default" is 0; any other name asked for gets a stable number from 8 up.</summary>
    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int layer))
                layers[layerName] = layer = layers.Count + 7;
            return layer;
        }

        public static string LayerToName(int layer)
        {
            foreach (var pair in layers)
                if (pair.Value == layer) return pair.Key;
            return "";
        }
    }
}
