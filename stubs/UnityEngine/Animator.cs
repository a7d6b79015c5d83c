// Stand-in for Unity's Animator: the parameters it was given, kept readable.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Plays nothing; keeps speed, triggers set, float parameters and layer weights.</summary>
    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;
    }
}
