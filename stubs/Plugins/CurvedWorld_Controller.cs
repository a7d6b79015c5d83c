// Stand-in for the Curved World plug-in's controller: holds the bend vector and pivot (no shader here).
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    /// <summary>The world-bending settings the curved shaders would read.</summary>
    public class CurvedWorld_Controller : MonoBehaviour
    {
        public Transform pivotPoint;
        Vector3 bend;

        public Vector3 GetBend()
        {
            return bend;
        }

        public void SetBend(Vector3 bend)
        {
            this.bend = bend;
        }
    }
}
