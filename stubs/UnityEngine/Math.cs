// Stand-in for Unity's value types: Rect, Vector2/3/4, Matrix4x4 (column vectors, as Unity's) and
// Color.
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// In Unity ToString labels each field and gives two decimals, as "(x:1.00, y:2.00, width:3.00,
    /// height:4.00)"; this stub prints bare numbers with at most one decimal.
    /// </summary>
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Rect(Rect source) : this(source.x, source.y, source.width, source.height)
        {
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#}, {3:0.#})", x, y, width, height);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector4(Vector2 v)
        {
            return new Vector4(v.x, v.y, 0f, 0f);
        }

        public static implicit operator Vector2(Vector4 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    /// <summary>Held as the transposed System.Numerics matrix, which works on row vectors.</summary>
    public struct Matrix4x4
    {
        N.Matrix4x4 m_transposed;

        Matrix4x4(N.Matrix4x4 transposed)
        {
            m_transposed = transposed;
        }

        public static Matrix4x4 identity
        {
            get { return new Matrix4x4(N.Matrix4x4.Identity); }
        }

        public static Matrix4x4 Scale(Vector3 v)
        {
            return new Matrix4x4(N.Matrix4x4.CreateScale(v.x, v.y, v.z));
        }

        internal static Matrix4x4 Rotation(float degrees, Vector2 pivot)
        {
            return new Matrix4x4(N.Matrix4x4.CreateRotationZ(degrees * (float)System.Math.PI / 180f, new N.Vector3(pivot.x, pivot.y, 0f)));
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            return new Matrix4x4(b.m_transposed * a.m_transposed);
        }

        public static Vector4 operator *(Matrix4x4 m, Vector4 v)
        {
            N.Vector4 r = N.Vector4.Transform(new N.Vector4(v.x, v.y, v.z, v.w), m.m_transposed);
            return new Vector4(r.X, r.Y, r.Z, r.W);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    }
}
