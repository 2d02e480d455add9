// Stand-in for Unity's Android bridge: AndroidJavaObject and AndroidJavaClass (only the UnityPlayer class exists).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected AndroidJavaObject() { }
        public T Call<T>(string methodName, params object[] args) { return Result<T>(Invoke(methodName, false, args)); }
        public void Call(string methodName, params object[] args) { Invoke(methodName, false, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Invoke(methodName, true, args)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, true, args); }
        public T GetStatic<T>(string fieldName) { return Result<T>(GetStaticField(fieldName)); }
        /// <summary>
        /// Dispose does nothing in this stub, while Unity's Dispose releases the underlying Java
        /// reference.
        /// </summary>
        public void Dispose() { }

        protected virtual object Invoke(string methodName, bool isStatic, object[] args)
        {
            throw new MissingMethodException("java.lang.NoSuchMethodError: no " + (isStatic ? "static" : "non-static") + " method with name='" + methodName + "'");
        }
        protected virtual object GetStaticField(string fieldName)
        {
            throw new MissingFieldException("java.lang.NoSuchFieldError: no static field with name='" + fieldName + "'");
        }
        private static T Result<T>(object value) { return value == null ? default(T) : (T)value; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            // Any class name other than UnityPlayer throws here, while Unity loads any class that
            // exists on the Java side.
            if (className != "com.unity3d.player.UnityPlayer")
                throw new TypeLoadException("java.lang.ClassNotFoundException: " + className);
        }
        protected override object GetStaticField(string fieldName)
        {
            return fieldName == "currentActivity" ? new AndroidPhoneActivity() : base.GetStaticField(fieldName);
        }
    }
}
