// Stand-in for BepInEx, UnityEngine and Futile: only what the plug-in calls.
using System;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version) { }
    }

    public class BaseUnityPlugin { }
}

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public static class Debug
    {
        /// <summary>
        /// Prints to standard output; Unity's Debug.Log writes to the Unity console and log
        /// instead.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine(exception);
    }
}

public enum FLabelAlignment { Center, Left, Right }

public class FSprite
{
    public bool inContainer = true;
    public void RemoveFromContainer() => inContainer = false;
}
