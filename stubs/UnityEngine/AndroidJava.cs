// Stand-in for the Android Java bridge: the phone app's Java side is not here; a call prints itself and answers the default (false, "").
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }

        /// <summary>Prints e.g. "[android] InAppPurchase(1)".</summary>
        public void Call(string methodName, params object[] args) => Print(methodName, args);
        public T Call<T>(string methodName, params object[] args) { Print(methodName, args); return Answer<T>(methodName); }
        public T GetStatic<T>(string fieldName) => Answer<T>(fieldName);

        static void Print(string methodName, object[] args)
        {
            var parts = Array.ConvertAll(args ?? new object[0], a => Convert.ToString(a, CultureInfo.InvariantCulture));
            Host.WriteLine("[android] " + methodName + "(" + string.Join(", ", parts) + ")");
        }

        static T Answer<T>(string name)
        {
            if (typeof(T) == typeof(string)) return (T)(object)"";
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
            return default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
