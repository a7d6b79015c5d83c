// Stand-in for Unity's Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    /// <summary>A component with an enabled switch; MonoBehaviours get OnEnable/OnDisable when it flips.</summary>
    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour b) EngineLoop.Refresh(b);
            }
        }

        public bool isActiveAndEnabled => isEnabled && owner.activeInHierarchy;
    }
}
