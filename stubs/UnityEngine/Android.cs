// Stand-in for the Unity engine's Android bridge: AndroidJavaClass and AndroidJavaObject route every static
// call on the current activity to the activity stand-in (stubs/Activity) by method name.
using System;

namespace UnityEngine {
    public class AndroidJavaObject {
        public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(); }

        public void CallStatic(string methodName, params object[] args) { Activity.Call(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args) {
            return (T)Convert.ChangeType(Activity.Call(methodName, args), typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) {
        }
    }
}
