// Stand-in for Unity's immediate-mode GUI: GUILayout.Button records each frame's labels and
// returns true for the label that the player stand-in clicked before this frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 here, as the height is at 1920; in Unity, Screen.width is the current
        /// width of the screen or window.
        /// </summary>
        public static int width { get { return 1080; } }

        public static int height { get { return 1920; } }
    }

    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        internal static readonly List<string> frameButtons = new List<string>();
        internal static string click;

        public static void BeginArea(Rect screenRect) { }

        public static void EndArea() { }

        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            frameButtons.Add(text);
            return text == click;
        }
    }
}
