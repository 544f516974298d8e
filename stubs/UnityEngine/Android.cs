// Stand-in for the Unity engine's AndroidJavaClass / AndroidJavaObject, written from the game's calls.
// A Java class name resolves to the C# class of the Stubs assembly marked [JavaClass(name)]; calls reach
// its public methods by name, arguments matched by count.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Java classes are C# classes of this assembly marked JavaClass, found by reflection. Unity
    /// picks an overload by argument types over JNI, but Invoke here takes the first public method
    /// with the right name and argument count.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public class AndroidJavaObject
    {
        internal object target;   // null for a class: static members only
        internal Type type;

        internal AndroidJavaObject(object target) { this.target = target; type = target.GetType(); }
        protected AndroidJavaObject() { }

        /// <summary>
        /// CallStatic here also reaches instance methods when the object wraps a target, while
        /// Unity's CallStatic calls only static Java methods.
        /// </summary>
        public void CallStatic(string methodName, params object[] args) => Invoke(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Convert<T>(Invoke(methodName, args));

        public T GetStatic<T>(string fieldName)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
            FieldInfo f = type.GetField(fieldName, flags);
            if (f != null) return Convert<T>(f.GetValue(null));
            PropertyInfo p = type.GetProperty(fieldName, flags);
            if (p != null) return Convert<T>(p.GetValue(null));
            throw new MissingFieldException(type.Name, fieldName);
        }


        object Invoke(string name, object[] args)
        {
            args ??= new object[0];
            MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length && (x.IsStatic || target != null));
            if (m == null) throw new MissingMethodException(type.Name, name);
            ParameterInfo[] ps = m.GetParameters();
            var call = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                object a = args[i];
                Type pt = ps[i].ParameterType;
                call[i] = a == null || pt.IsInstanceOfType(a) ? a : System.Convert.ChangeType(a, pt, CultureInfo.InvariantCulture);
            }
            try { return m.Invoke(m.IsStatic ? null : target, call); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        static T Convert<T>(object r)
        {
            if (r is T t) return t;
            if (r == null) return default;
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(r);
            return (T)System.Convert.ChangeType(r, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static Dictionary<string, Type> classes;

        public AndroidJavaClass(string className)
        {
            classes ??= typeof(JavaClassAttribute).Assembly.GetTypes()
                .Select(x => (x, a: x.GetCustomAttribute<JavaClassAttribute>()))
                .Where(p => p.a != null).ToDictionary(p => p.a.Name, p => p.x);
            // An unknown class name throws a plain Exception here, where Unity raises
            // AndroidJavaException.
            if (!classes.TryGetValue(className, out type)) throw new Exception("Java class not found: " + className);
        }
    }
}
