// Stand-in for Unity's Transform: a real hierarchy of positions, rotations and scales.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation and scale of a GameObject, relative to its parent.</summary>
    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 scale = Vector3.one;
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentT is null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT is null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT is null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the world position, rotation and scale, as Unity's SetParent(parent) does.</summary>
        public void SetParent(Transform parent)
        {
            bool wasActive = owner.activeInHierarchy;
            Vector3 pos = position, lossy = LossyScale();
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = parent;
            parent?.children.Add(this);
            position = pos;
            rotation = rot;
            Vector3 ps = parent is null ? Vector3.one : parent.LossyScale();
            scale = new Vector3(lossy.x / ps.x, lossy.y / ps.y, lossy.z / ps.z);
            if (wasActive != owner.activeInHierarchy) EngineLoop.RefreshTree(owner);
        }

        /// <summary>Moves in local space (along the object's own axes).</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPos + localRot * Vector3.Scale(scale, position);
            return parentT is null ? p : parentT.TransformPoint(p);
        }

        /// <summary>
        /// Internal here, whereas Unity's InverseTransformPoint is public. The mapping itself goes
        /// through the parents first and then undoes this transform's own position, rotation and
        /// scale, as Unity's does.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 position)
        {
            if (!(parentT is null)) position = parentT.InverseTransformPoint(position);
            Vector3 p = Quaternion.Inverse(localRot) * (position - localPos);
            return new Vector3(p.x / scale.x, p.y / scale.y, p.z / scale.z);
        }

        /// <summary>
        /// A method and internal here, where Unity offers lossyScale as a public read-only
        /// property.
        /// </summary>
        internal Vector3 LossyScale() => parentT is null ? scale : Vector3.Scale(parentT.LossyScale(), scale);

        /// <summary>The world axis-aligned box around a local box's eight corners.</summary>
        internal Bounds WorldBox(Vector3 center, Vector3 size)
        {
            var box = new Bounds(TransformPoint(center - size * 0.5f), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                var corner = new Vector3((i & 1) != 0 ? 0.5f : -0.5f, (i & 2) != 0 ? 0.5f : -0.5f, (i & 4) != 0 ? 0.5f : -0.5f);
                box.Encapsulate(TransformPoint(center + Vector3.Scale(corner, size)));
            }
            return box;
        }
    }
}
