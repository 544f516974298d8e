// Stand-in for the Unity engine's UnityEngine.Object, written from the game's calls: names,
// destroyed-as-null comparison, Instantiate (deep clone of GameObject trees), Destroy and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original)
        {
            if (original is GameObject g) return Engine.Clone(g, g.transform.position, g.transform.rotation, null);
            return CloneOther(original);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (original is GameObject g) return Engine.Clone(g, position, rotation, null);
            // A component is cloned at its own object's place here and both arguments are ignored,
            // unlike Unity, which puts the clone's object at position and rotation.
            return CloneOther(original);
        }

        static Object CloneOther(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Component c)
            {
                var map = new Dictionary<object, object>();
                Transform t = c.gameObject.transform;
                Engine.Clone(c.gameObject, t.position, t.rotation, map);
                return (Object)map[c];
            }
            var o = (Object)original.MemberwiseClone();   // plain assets (materials ...): a shallow copy
            o.name = original.name + "(Clone)";
            return o;
        }

        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        // First component of the type on an active scene object, in creation order.
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
    }
}
