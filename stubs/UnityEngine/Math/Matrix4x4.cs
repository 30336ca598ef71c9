// Stand-in for UnityEngine's Matrix4x4 (the engine is not here).
using System;

namespace UnityEngine
{
	// mRC is row R, column C; points are columns, so M * p transforms p.
	public struct Matrix4x4
	{
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		// Column-major index: 0..3 is the first column.
		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return m00;
					case 1: return m10;
					case 2: return m20;
					case 3: return m30;
					case 4: return m01;
					case 5: return m11;
					case 6: return m21;
					case 7: return m31;
					case 8: return m02;
					case 9: return m12;
					case 10: return m22;
					case 11: return m32;
					case 12: return m03;
					case 13: return m13;
					case 14: return m23;
					case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: m00 = value; break;
					case 1: m10 = value; break;
					case 2: m20 = value; break;
					case 3: m30 = value; break;
					case 4: m01 = value; break;
					case 5: m11 = value; break;
					case 6: m21 = value; break;
					case 7: m31 = value; break;
					case 8: m02 = value; break;
					case 9: m12 = value; break;
					case 10: m22 = value; break;
					case 11: m32 = value; break;
					case 12: m03 = value; break;
					case 13: m13 = value; break;
					case 14: m23 = value; break;
					case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public static Matrix4x4 zero { get { return new Matrix4x4(); } }

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}

		// Full transform with the perspective divide.
		public Vector3 MultiplyPoint(Vector3 v)
		{
			Vector3 r = MultiplyPoint3x4(v);
			float w = m30 * v.x + m31 * v.y + m32 * v.z + m33;
			// A w of zero gives the point without the divide in this stub. Unity divides by w
			// regardless, which gives infinite or NaN components.
			if (w == 0f) return r;
			return r / w;
		}

		// Affine transform: rotation, scale and translation, no projection.
		public Vector3 MultiplyPoint3x4(Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z + m03,
				m10 * v.x + m11 * v.y + m12 * v.z + m13,
				m20 * v.x + m21 * v.y + m22 * v.z + m23);
		}

		// Direction: no translation.
		public Vector3 MultiplyVector(Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z,
				m10 * v.x + m11 * v.y + m12 * v.z,
				m20 * v.x + m21 * v.y + m22 * v.z);
		}

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			Matrix4x4 m = new Matrix4x4();
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++)
				{
					m[r, c] = lhs[r, 0] * rhs[0, c] + lhs[r, 1] * rhs[1, c] + lhs[r, 2] * rhs[2, c] + lhs[r, 3] * rhs[3, c];
				}
			}
			return m;
		}

		public Matrix4x4 inverse { get { return Inverse(this); } }

		// General inverse by cofactors; a singular matrix gives zero.
		public static Matrix4x4 Inverse(Matrix4x4 m)
		{
			// Row-major copy: a[r * 4 + c].
			float[] a = new float[]
			{
				m.m00, m.m01, m.m02, m.m03,
				m.m10, m.m11, m.m12, m.m13,
				m.m20, m.m21, m.m22, m.m23,
				m.m30, m.m31, m.m32, m.m33
			};
			float s0 = a[0] * a[5] - a[4] * a[1];
			float s1 = a[0] * a[6] - a[4] * a[2];
			float s2 = a[0] * a[7] - a[4] * a[3];
			float s3 = a[1] * a[6] - a[5] * a[2];
			float s4 = a[1] * a[7] - a[5] * a[3];
			float s5 = a[2] * a[7] - a[6] * a[3];
			float c5 = a[10] * a[15] - a[14] * a[11];
			float c4 = a[9] * a[15] - a[13] * a[11];
			float c3 = a[9] * a[14] - a[13] * a[10];
			float c2 = a[8] * a[15] - a[12] * a[11];
			float c1 = a[8] * a[14] - a[12] * a[10];
			float c0 = a[8] * a[13] - a[12] * a[9];
			float det = s0 * c5 - s1 * c4 + s2 * c3 + s3 * c2 - s4 * c1 + s5 * c0;
			if (det == 0f) return zero;
			float inv = 1f / det;
			Matrix4x4 o = new Matrix4x4();
			o.m00 = (a[5] * c5 - a[6] * c4 + a[7] * c3) * inv;
			o.m01 = (-a[1] * c5 + a[2] * c4 - a[3] * c3) * inv;
			o.m02 = (a[13] * s5 - a[14] * s4 + a[15] * s3) * inv;
			o.m03 = (-a[9] * s5 + a[10] * s4 - a[11] * s3) * inv;
			o.m10 = (-a[4] * c5 + a[6] * c2 - a[7] * c1) * inv;
			o.m11 = (a[0] * c5 - a[2] * c2 + a[3] * c1) * inv;
			o.m12 = (-a[12] * s5 + a[14] * s2 - a[15] * s1) * inv;
			o.m13 = (a[8] * s5 - a[10] * s2 + a[11] * s1) * inv;
			o.m20 = (a[4] * c4 - a[5] * c2 + a[7] * c0) * inv;
			o.m21 = (-a[0] * c4 + a[1] * c2 - a[3] * c0) * inv;
			o.m22 = (a[12] * s4 - a[13] * s2 + a[15] * s0) * inv;
			o.m23 = (-a[8] * s4 + a[9] * s2 - a[11] * s0) * inv;
			o.m30 = (-a[4] * c3 + a[5] * c1 - a[6] * c0) * inv;
			o.m31 = (a[0] * c3 - a[1] * c1 + a[2] * c0) * inv;
			o.m32 = (-a[12] * s3 + a[13] * s1 - a[14] * s0) * inv;
			o.m33 = (a[8] * s3 - a[9] * s1 + a[10] * s0) * inv;
			return o;
		}

		// Translation * rotation * scale: scales, then rotates, then moves.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			q = q.normalized;
			float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z;
			float xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z;
			float wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
			Matrix4x4 m = new Matrix4x4();
			m.m00 = (1f - 2f * (yy + zz)) * s.x;
			m.m10 = 2f * (xy + wz) * s.x;
			m.m20 = 2f * (xz - wy) * s.x;
			m.m01 = 2f * (xy - wz) * s.y;
			m.m11 = (1f - 2f * (xx + zz)) * s.y;
			m.m21 = 2f * (yz + wx) * s.y;
			m.m02 = 2f * (xz + wy) * s.z;
			m.m12 = 2f * (yz - wx) * s.z;
			m.m22 = (1f - 2f * (xx + yy)) * s.z;
			m.m03 = pos.x;
			m.m13 = pos.y;
			m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		public static Matrix4x4 Scale(Vector3 v)
		{
			Matrix4x4 m = new Matrix4x4();
			m.m00 = v.x;
			m.m11 = v.y;
			m.m22 = v.z;
			m.m33 = 1f;
			return m;
		}

		// OpenGL-style box projection: the box maps to -1..1 on each axis, looking down -z.
		public static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar)
		{
			Matrix4x4 m = identity;
			m.m00 = 2f / (right - left);
			m.m11 = 2f / (top - bottom);
			m.m22 = -2f / (zFar - zNear);
			m.m03 = -(right + left) / (right - left);
			m.m13 = -(top + bottom) / (top - bottom);
			m.m23 = -(zFar + zNear) / (zFar - zNear);
			return m;
		}

		public override string ToString() { return ToString("F5"); }

		public string ToString(string format)
		{
			string s = "";
			for (int r = 0; r < 4; r++)
			{
				s += Mathf.Format(this[r, 0], format) + "\t" + Mathf.Format(this[r, 1], format) + "\t"
					+ Mathf.Format(this[r, 2], format) + "\t" + Mathf.Format(this[r, 3], format) + "\n";
			}
			return s;
		}
	}
}
