// Stands in for the engine: Transform (position, rotation and scale in a parent/child hierarchy) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable {
		internal Vector3 localPos = new Vector3(0, 0, 0);
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = new Vector3(1, 1, 1);
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 position {
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		/// <summary>
		/// In this stub, the lossy scale is the per-axis product of the local scales up the
		/// hierarchy and ignores rotation. In Unity, a parent's rotation also shapes the lossy
		/// scale of a scaled child.
		/// </summary>
		internal Vector3 lossyScale {
			get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
		}

		internal Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }

		// Reparenting keeps the world position, rotation and scale, and (de)activates the object if the new parent's state differs.
		public Transform parent {
			get { return parentT; }
			set {
				if (value == parentT) return;
				Vector3 pos = position; Quaternion rot = rotation; Vector3 scl = lossyScale;
				SetParentKeepLocal(value);
				position = pos; rotation = rot;
				Vector3 ps = parentT == null ? new Vector3(1, 1, 1) : parentT.lossyScale;
				localScl = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
				Engine.RefreshTree(gameObject);
			}
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		internal void SetParentKeepLocal(Transform p) {
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
		}

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS(localPos, localRot, localScl);
				return parentT == null ? local : parentT.localToWorldMatrix * local;
			}
		}

		public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z, Space.Self); }

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) {
			Quaternion q = Quaternion.Euler(xAngle, yAngle, zAngle);
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}

		public void Translate(Vector3 translation, Space relativeTo) {
			if (relativeTo == Space.World) position = position + translation;
			else position = position + rotation.Rotate(translation);
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 local = localPos + localRot.Rotate(Vector3.Scale(localScl, p));
			return parentT == null ? local : parentT.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 local = parentT == null ? p : parentT.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot).Rotate(local - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}

		internal Vector3 forward { get { return rotation.Rotate(Vector3.forward); } }
		internal Vector3 up { get { return rotation.Rotate(Vector3.up); } }
		internal Vector3 right { get { return rotation.Rotate(new Vector3(1, 0, 0)); } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// In this stub, a transform with no parent stays where it is. In Unity, root objects are
		/// also reordered among the scene's roots.
		/// </summary>
		public void SetAsLastSibling() {
			if (parentT == null) return;
			parentT.children.Remove(this); parentT.children.Add(this);
		}
		public void SetAsFirstSibling() {
			if (parentT == null) return;
			parentT.children.Remove(this); parentT.children.Insert(0, this);
		}

		// Enumerates the children in sibling order.
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}


	// Anchors are taken as the parent's centre: anchoredPosition is the x and y of localPosition.
	public class RectTransform : Transform {
		internal Vector2 size;

		public Vector2 sizeDelta { get { return size; } set { size = value; } }

		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
