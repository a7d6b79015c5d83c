// Stand-in for Unity's UnityEngine.Object: names, Unity-style null checks, Destroy and Instantiate.
using System;

namespace UnityEngine
{
    /// <summary>Base of every engine object; once destroyed it compares equal to null and reads false.</summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objectName; }
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static implicit operator bool(Object exists) => !Dead(exists);

        public static bool operator ==(Object a, Object b)
        {
            return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Carried out at the end of the current frame (or of the next one when called between frames).</summary>
        public static void Destroy(Object obj)
        {
            if (!(obj is null)) EngineLoop.toDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target) { }
        public static Object Instantiate(Object original) => EngineLoop.Clone(original);
        public static T Instantiate<T>(T original) where T : Object => (T)EngineLoop.Clone(original);
        internal Object CopyMembers() => (Object)MemberwiseClone();
    }
}
