// Stands in for the engine: renderers, sprites, materials, meshes, particles and immediate-mode GUI hold their properties; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {

	// A blank, named picture.
	public class Sprite : Object { }


	public class Material : Object {
		public void SetColor(string name, Color color) { }
	}


	public class Mesh : Object {
		public void CombineMeshes(CombineInstance[] combine) { }
	}


	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}


	public class Renderer : Component {
		internal Material mat;

		public bool enabled { get; set; } = true;

		// Reading the material gives the renderer one if it has none.
		public Material material { get { if (mat == null) mat = new Material(); return mat; } set { mat = value; } }
		public Material sharedMaterial { get { return mat; } }
	}


	public class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}


	public class MeshRenderer : Renderer { }


	public class MeshFilter : Component {
		internal Mesh shared;
		public Mesh sharedMesh { get { return shared; } }
		public Mesh mesh { get { return shared; } set { shared = value; } }
	}


	// Holds its emission settings; no particle is drawn, so Emit and Clear have nothing to change.
	public class ParticleSystem : Component {
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public float startSize { get; set; } = 1f;
		public void Emit(int count) { }
		public void Clear() { }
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
