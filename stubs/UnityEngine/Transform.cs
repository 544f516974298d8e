// Stand-in for the Unity engine's Transform, written from the game's calls: a local position,
// rotation and scale under a parent; world values are composed through the parent chain.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lpos;
        internal Quaternion lrot = Quaternion.identity;
        internal Vector3 lscale = Vector3.one;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => lpos; set => lpos = value; }
        public Quaternion localRotation { get => lrot; set => lrot = value; }
        public Vector3 localScale { get => lscale; set => lscale = value; }
        public Vector3 localEulerAngles { get => lrot.eulerAngles; set => lrot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentT == null ? lpos : parentT.TransformPoint(lpos);
            set => lpos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lrot : parentT.rotation * lrot;
            set => lrot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        /// <summary>
        /// This stub multiplies scale axis by axis and ignores rotation. Unity's lossyScale also
        /// takes rotated, unevenly scaled parents into account, so the two can differ there.
        /// </summary>
        public Vector3 lossyScale => parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 w = lrot * Vector3.Scale(lscale, p) + lpos;
            return parentT == null ? w : parentT.TransformPoint(w);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            Vector3 l = Quaternion.Inverse(lrot) * (p - lpos);
            return new Vector3(Div(l.x, lscale.x), Div(l.y, lscale.y), Div(l.z, lscale.z));
        }
        static float Div(float a, float b) => b != 0f ? a / b : 0f;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) lrot = lrot * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) lrot = lrot * q;
            else rotation = q * rotation;
        }
        public void Translate(Vector3 v, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.World ? v : TransformDirection(v);

        // Setting the parent keeps the world position, rotation and scale.
        public Transform parent
        {
            get => parentT;
            set
            {
                Transform p = value;
                if (p == parentT) return;
                for (Transform a = p; a != null; a = a.parentT) if (a == this) return;
                bool was = gameObject.activeInHierarchy;
                Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
                parentT?.children.Remove(this);
                parentT = p;
                p?.children.Add(this);
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                lscale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                if (was != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !was);
            }
        }
        internal Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        // Path of child names; inactive children are found too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }
}
