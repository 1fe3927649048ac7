// Stand-in for Unity's immediate-mode GUI and its textures. Nothing is rendered: each control is
// recorded on Host.Controls, and a button answers the host's click.
using System;

namespace UnityEngine
{
    public static class GUI
    {
        public static GUISkin skin { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static Color color { get; set; } = Color.white;

        internal static void Reset()
        {
            skin = null;
            matrix = Matrix4x4.identity;
            color = Color.white;
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            // The style is ignored here, and only a host click makes it return true.
            return Host.Draw("Button", position, text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Host.Draw("Label", position, text);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Host.Draw("Texture", position, image ? image.name : "");
        }
    }

    public static class GUIUtility
    {
        /// <summary>Rotates GUI.matrix by angle degrees around a point in screen space.</summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            GUI.matrix = Matrix4x4.Rotation(angle, pivotPoint) * GUI.matrix;
        }
    }

    public class GUIStyle
    {
        public GUIStyle(string name)
        {
            this.name = name;
        }

        public string name { get; private set; }

        public static implicit operator GUIStyle(string name)
        {
            // Unity converts a string by looking the style up in the current GUI.skin; this stub
            // only makes a new style with that name.
            return new GUIStyle(name);
        }
    }

    public class GUISkin : ScriptableObject
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        /// <summary>Blank: nothing is drawn.</summary>
        public Texture2D(int width, int height)
        {
        }

        static Texture2D s_white;

        public static Texture2D whiteTexture
        {
            get
            {
                if (!s_white)
                    s_white = new Texture2D(4, 4) { name = "white" };
                return s_white;
            }
        }
    }
}
