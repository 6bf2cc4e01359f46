// Stand-in for the phone's Android bridge (AndroidJavaClass, AndroidJavaObject): what is set on an intent is
// kept, and the activity's startActivity prints the intent's action, type, package and extras.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly List<string> set = new();

        public AndroidJavaObject(string className, params object[] args) { }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity") Debug.Log("intent " + string.Join(" ", ((AndroidJavaObject)args[0]).set));
            else if (methodName == "putExtra") set.Add(args[0] + "=" + args[1]);
            else set.Add(methodName.Substring(3).ToLowerInvariant() + "=" + args[0]);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        // android.content.Intent's ACTION_X and EXTRA_X are android.intent.action.X and android.intent.extra.X;
        // UnityPlayer's currentActivity is an object of its own.
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) != typeof(string)) return (T)(object)new AndroidJavaObject(fieldName);
            var parts = fieldName.Split('_', 2);
            return (T)(object)("android.intent." + parts[0].ToLowerInvariant() + "." + parts[1]);
        }
    }
}
