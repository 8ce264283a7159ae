// Stands in for the engine: renderers, sprites, materials, meshes, particles and immediate-mode GUI hold their properties; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {

	// A blank, named picture.
	public class Sprite : Object { }


	public class Material : Object {
		internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string name, Color color) { colors[name] = color; }
	}


	public class Mesh : Object {
		internal CombineInstance[] combined;
		public void CombineMeshes(CombineInstance[] combine) { combined = (CombineInstance[])combine.Clone(); }
	}


	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}


	public class Renderer : Component {
		internal bool isEnabled = true;
		internal Material mat;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

		// Reading the material gives the renderer one if it has none.
		public Material material { get { if (mat == null) mat = new Material(); return mat; } set { mat = value; } }
		public Material sharedMaterial { get { return mat; } }
	}


	public class SpriteRenderer : Renderer {
		internal Sprite currentSprite;
		internal Color currentColor = Color.white;
		public Sprite sprite { get { return currentSprite; } set { currentSprite = value; } }
		public Color color { get { return currentColor; } set { currentColor = value; } }
	}


	public class MeshRenderer : Renderer { }


	public class MeshFilter : Component {
		internal Mesh shared;
		public Mesh sharedMesh { get { return shared; } }
		public Mesh mesh { get { return shared; } set { shared = value; } }
	}


	// Holds its emission settings; Emit adds particles and Clear removes them.
	public class ParticleSystem : Component {
		internal bool emission = true;
		internal float rate = 10f, size = 1f;
		internal int particleCount;

		public bool enableEmission { get { return emission; } set { emission = value; } }
		public float emissionRate { get { return rate; } set { rate = value; } }
		public float startSize { get { return size; } set { size = value; } }
		public void Emit(int count) { particleCount += count; }
		public void Clear() { particleCount = 0; }
	}


	public static class GUI {
		// The buttons drawn in the frame numbered drawnFrame, with their captions, as the screen shows them.
		internal static int drawnFrame = -1;
		internal static readonly List<KeyValuePair<Rect, string>> drawn = new List<KeyValuePair<Rect, string>>();

		// True in the frame the left mouse button went down inside the rectangle (GUI rectangles count y from the top of the screen).
		public static bool Button(Rect position, string text) {
			if (drawnFrame != Time.frame) { drawn.Clear(); drawnFrame = Time.frame; }
			drawn.Add(new KeyValuePair<Rect, string>(position, text));
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonDown(0) && position.Contains(m.x, Screen.height - m.y);
		}
	}


	// Editor drawing; the player draws nothing.
	public static class Gizmos {
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
