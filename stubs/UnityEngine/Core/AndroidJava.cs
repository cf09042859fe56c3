// Stand-in for UnityEngine's AndroidJavaClass/AndroidJavaObject: this machine has no Android device behind them.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        /// <summary>
        /// GetStatic and Call always throw here; Unity on an Android device reaches the named Java
        /// member instead.
        /// </summary>
        public T GetStatic<T>(string fieldName) => throw NoDevice(fieldName);

        public void Call(string methodName, params object[] args) => throw NoDevice(methodName);

        public T Call<T>(string methodName, params object[] args) => throw NoDevice(methodName);

        public void Dispose()
        {
        }

        private Exception NoDevice(string member)
        {
            return new PlatformNotSupportedException("No Android device exists here: " + className + "." + member + " cannot be reached.");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
