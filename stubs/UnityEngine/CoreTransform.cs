// Stand-in for the engine (UnityEngine): Transform, the parent/child tree (positions add up; no rotation or scale applied).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 euler;

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get => up is null ? localPosition : up.position + localPosition;
			set => localPosition = up is null ? value : value - up.position;
		}

		// Kept as euler angles in [0, 360), only for Rotate and reading back; parents' rotations are not added.
		public Vector3 eulerAngles
		{
			get => euler;
			set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
		}

		public Vector3 localEulerAngles { set => eulerAngles = value; }

		static float Wrap(float a) => (a % 360f + 360f) % 360f;

		public void Rotate(Vector3 axis, float angle) => eulerAngles = euler + axis * angle;

		public Transform parent { get => up; set => SetParent(value, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			up?.children.Remove(this);
			up = p;
			p?.children.Add(this);
			if (worldPositionStays) position = world;
			EngineHost.Refresh(gameObject);
		}

		public int childCount => children.Count;

		// Finds a child by name, or a descendant by a path such as "a/b"; inactive ones too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t is null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		internal void Tree(List<GameObject> into)
		{
			into.Add(gameObject);
			foreach (Transform c in children) c.Tree(into);
		}
	}
}
