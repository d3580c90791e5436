// Stand-in for the engine (UnityEngine): vectors, colours, rectangles and Mathf.
namespace UnityEngine
{
	public record struct Vector2(float x, float y)
	{
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
	}

	/// <summary>
	/// == compares fields exactly here, unlike Unity's Vector3, whose == treats vectors closer than
	/// about 1e-5 as equal.
	/// </summary>
	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 back => new Vector3(0f, 0f, -1f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color white => new Color(1f, 1f, 1f);
		public static Color black => new Color(0f, 0f, 0f);
		public static Color grey => new Color(0.5f, 0.5f, 0.5f);
		public static Color gray => grey;
		public static Color green => new Color(0f, 1f, 0f);
		public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f);
	}

	public record struct Rect(float x, float y, float width, float height);

	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;
		public static float Sin(float f) => (float)System.Math.Sin(f);
		public static int RoundToInt(float f) => (int)System.Math.Round(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * System.Math.Clamp(t, 0f, 1f);
		public static bool Approximately(float a, float b) =>
			System.Math.Abs(b - a) < System.Math.Max(1E-06f * System.Math.Max(System.Math.Abs(a), System.Math.Abs(b)), float.Epsilon * 8f);
	}
}
