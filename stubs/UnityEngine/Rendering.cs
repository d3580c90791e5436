// Stand-in for the engine (UnityEngine): renderers, materials, text meshes, colliders and cameras; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors;
		internal Renderer owner;

		internal Material() { colors = new Dictionary<string, Color> { ["_Color"] = Color.white }; }

		public Material(Material source)
		{
			colors = new Dictionary<string, Color>(source.colors);
			mainTexture = source.mainTexture;
			name = source.name;
		}

		public Color color { get => colors["_Color"]; set => colors["_Color"] = value; }
		public Texture mainTexture { get; set; }
		public void SetColor(string name, Color value) => colors[name] = value;
	}

	// material and materials give this renderer's own copies (made on first use, as the engine does); sharedMaterial
	// gives what is assigned, which copied renderers share.
	public class Renderer : Component
	{
		Material[] mats = { new Material() };

		public bool enabled { get; set; } = true;
		public Material material { get => Own(0); set => mats[0] = value; }
		public Material sharedMaterial => mats[0];
		public Material[] materials
		{
			get { for (int i = 0; i < mats.Length; i++) Own(i); return mats; }
		}

		Material Own(int i)
		{
			if (mats[i].owner != this) mats[i] = new Material(mats[i]) { owner = this };
			return mats[i];
		}
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	// Screen and viewport points map to the world as pixels.
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) => new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
		public Vector3 WorldToScreenPoint(Vector3 position) => position;
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
	}
}
