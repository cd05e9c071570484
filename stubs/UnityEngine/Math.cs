// Stand-in for the Unity engine: vectors, rotations, time, random numbers and colours.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public void Normalize() => this = normalized;

        public static float Distance(Vector3 _a, Vector3 _b) => (_a - _b).magnitude;

        internal static Vector3 Cross(Vector3 _a, Vector3 _b) => new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x);

        public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        public static Vector3 operator -(Vector3 _a, Vector3 _b) => new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
        public static Vector3 operator *(Vector3 _v, float _f) => new Vector3(_v.x * _f, _v.y * _f, _v.z * _f);
        public static Vector3 operator *(float _f, Vector3 _v) => _v * _f;
        public static Vector3 operator /(Vector3 _v, float _f) => new Vector3(_v.x / _f, _v.y / _f, _v.z / _f);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float _x, float _y, float _z, float _w)
        {
            x = _x;
            y = _y;
            z = _z;
            w = _w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float _degrees, Vector3 _axis)
        {
            double half = _degrees * Math.PI / 360;
            Vector3 a = _axis.normalized * (float)Math.Sin(half);
            return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(half));
        }

        // Turns about the vertical, then tilts; no roll
        public static Quaternion LookRotation(Vector3 _forward)
        {
            float yaw = Mathf.Atan2(_forward.x, _forward.z) * 180 / (float)Math.PI;
            float pitch = -Mathf.Atan2(_forward.y, new Vector3(_forward.x, 0, _forward.z).magnitude) * 180 / (float)Math.PI;
            return AngleAxis(yaw, Vector3.up) * AngleAxis(pitch, Vector3.right);
        }

        public static Quaternion Inverse(Quaternion _q) => new Quaternion(-_q.x, -_q.y, -_q.z, _q.w);

        public static Quaternion operator *(Quaternion _a, Quaternion _b) => new Quaternion(
            _a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
            _a.w * _b.y - _a.x * _b.z + _a.y * _b.w + _a.z * _b.x,
            _a.w * _b.z + _a.x * _b.y - _a.y * _b.x + _a.z * _b.w,
            _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);

        public static Vector3 operator *(Quaternion _q, Vector3 _v)
        {
            Vector3 u = new Vector3(_q.x, _q.y, _q.z);
            Vector3 t = 2 * Vector3.Cross(u, _v);
            return _v + _q.w * t + Vector3.Cross(u, t);
        }
    }

    public static class Mathf
    {
        public static float Atan2(float _y, float _x) => (float)Math.Atan2(_y, _x);
    }

    public static class Time
    {
        /// <summary>
        /// In this stub this is always 0.02 s, the fixed step that Engine.Frame adds to its clock;
        /// Unity's deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => Engine.deltaTime;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        // The upper bound is excluded
        public static int Range(int _min, int _max) => generator.Next(_min, _max);
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int _value) => new LayerMask { value = _value };
    }

    public struct Color
    {
        /// <summary>
        /// The stub's Color has no alpha; Unity's Color also carries a, which red and cyan set to
        /// 1.
        /// </summary>
        public float r, g, b;

        public static Color red => new Color { r = 1 };
        public static Color cyan => new Color { g = 1, b = 1 };
    }

    // Draws nothing: there is no editor view
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 _center, float _radius)
        {
        }
    }
}
