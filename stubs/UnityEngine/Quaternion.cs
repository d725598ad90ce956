// Stand-in of the Unity engine (UnityEngine): rotations as unit quaternions, computed for real.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Rotations as unit quaternions. Euler composes three AngleAxis turns, and eulerAngles
    /// recovers them in 0 to 360 degrees. Lerp blends on the shorter side and renormalizes, and the
    /// operators compose rotations or rotate vectors.
    /// </summary>
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            double half = angle * Mathf.Deg2Rad * 0.5;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        // 引擎的欧拉角顺序: 先绕 z, 再绕 x, 最后绕 y
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }

        public Vector3 eulerAngles
        {
            get
            {
                // 旋转矩阵 R = Ry * Rx * Rz 中取出三个角
                float r12 = 2f * (y * z - x * w);
                float sx = Mathf.Clamp(-r12, -1f, 1f);
                double ax = Math.Asin(sx);
                double ay, az;
                if (Math.Abs(sx) < 0.9999f)
                {
                    ay = Math.Atan2(2f * (x * z + y * w), 1f - 2f * (x * x + y * y));
                    az = Math.Atan2(2f * (x * y + z * w), 1f - 2f * (x * x + z * z));
                }
                else
                {
                    ay = Math.Atan2(-2f * (x * z - y * w), 1f - 2f * (y * y + z * z));
                    az = 0;
                }
                return new Vector3(Positive(ax), Positive(ay), Positive(az));
            }
            set
            {
                this = Euler(value.x, value.y, value.z);
            }
        }

        static float Positive(double rad)
        {
            float deg = (float)(rad * Mathf.Rad2Deg);
            return Mathf.Repeat(deg, 360f);
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            // 走较短的一侧
            if (a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f)
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            Quaternion q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2f * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }
}
