// Stand-in for the Unity engine's Android bridge (UnityEngine.AndroidJavaClass and
// AndroidJavaObject). There is no device: each object records the calls made on it, a
// java.io.File answers "exists" from the disk, and startActivity prints the intent it is given.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string className;
        private readonly object[] arguments;
        private readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            arguments = args;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity")
            {
                Debug.Log("startActivity: " + args[0]);
            }
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
        }

        /// <summary>A call that answers an object answers this one, as the intent's setters do.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            if (className == "java.io.File" && methodName == "exists")
            {
                return (T)(object)File.Exists((string)arguments[0]);
            }
            return this is T self ? self : default(T);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)(object)new AndroidJavaObject(className, args);
        }

        /// <summary>A static field answers its own full name, or an object of that name.</summary>
        public T GetStatic<T>(string fieldName)
        {
            string fullName = className + "." + fieldName;
            return typeof(T) == typeof(string) ? (T)(object)fullName : (T)(object)new AndroidJavaObject(fullName);
        }

        public override string ToString()
        {
            string text = className + (arguments.Length > 0 ? "(" + string.Join(", ", arguments) + ")" : "");
            return calls.Count > 0 ? text + " " + string.Join(" ", calls) : text;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
