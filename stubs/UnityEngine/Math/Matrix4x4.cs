// Stand-in for UnityEngine.Matrix4x4 (Unity engine): a 4x4 transform matrix (column vectors), as Transform hands out.
using System;

namespace UnityEngine
{
    public struct Matrix4x4
    {
        float[] m; // row-major; null reads as the zero matrix

        /// <summary>
        /// When m is null, every row and column gives 0, even out of range; Unity throws
        /// IndexOutOfRangeException once its flat index leaves 0..15.
        /// </summary>
        public float this[int row, int column] => m == null ? 0 : m[row * 4 + column];

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 x = q * new Vector3(s.x, 0, 0), y = q * new Vector3(0, s.y, 0), z = q * new Vector3(0, 0, s.z);
            return new Matrix4x4 { m = new[] { x.x, y.x, z.x, pos.x, x.y, y.y, z.y, pos.y, x.z, y.z, z.z, pos.z, 0, 0, 0, 1f } };
        }

        // Gauss-Jordan with partial pivoting; a singular matrix gives the zero matrix.
        public Matrix4x4 inverse
        {
            get
            {
                double[,] a = new double[4, 8];
                for (int r = 0; r < 4; r++)
                {
                    for (int c = 0; c < 4; c++)
                        a[r, c] = this[r, c];
                    a[r, r + 4] = 1;
                }
                for (int c = 0; c < 4; c++)
                {
                    int p = c;
                    for (int r = c + 1; r < 4; r++)
                        if (Math.Abs(a[r, c]) > Math.Abs(a[p, c]))
                            p = r;
                    if (Math.Abs(a[p, c]) < 1e-12)
                        return new Matrix4x4();
                    for (int k = 0; k < 8; k++)
                        (a[c, k], a[p, k]) = (a[p, k], a[c, k]);
                    double d = a[c, c];
                    for (int k = 0; k < 8; k++)
                        a[c, k] /= d;
                    for (int r = 0; r < 4; r++)
                        if (r != c && a[r, c] != 0)
                        {
                            double f = a[r, c];
                            for (int k = 0; k < 8; k++)
                                a[r, k] -= f * a[c, k];
                        }
                }
                float[] res = new float[16];
                for (int i = 0; i < 16; i++)
                    res[i] = (float)a[i / 4, i % 4 + 4];
                return new Matrix4x4 { m = res };
            }
        }

        public static Vector4 operator *(Matrix4x4 a, Vector4 v) => new Vector4(
            a[0, 0] * v.x + a[0, 1] * v.y + a[0, 2] * v.z + a[0, 3] * v.w,
            a[1, 0] * v.x + a[1, 1] * v.y + a[1, 2] * v.z + a[1, 3] * v.w,
            a[2, 0] * v.x + a[2, 1] * v.y + a[2, 2] * v.z + a[2, 3] * v.w,
            a[3, 0] * v.x + a[3, 1] * v.y + a[3, 2] * v.z + a[3, 3] * v.w);
    }
}
