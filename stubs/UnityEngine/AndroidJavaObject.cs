// Stand-in for the Unity engine's Java object bridge: calls go to the device side of the Android SDK.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public void Call(string methodName, params object[] args)
        {
            AndroidDevice.Call(methodName, args);
        }

        public void Dispose()
        {
        }
    }
}
