// Stands in for the engine: ray casts and overlap tests against colliders, layers, the camera's projection and the navigation agent.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public struct Ray {
		internal Vector3 origin, direction;
		internal Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}


	public struct RaycastHit {
		internal Collider collider;
		internal Vector3 hitPoint;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector3 point { get { return hitPoint; } }
	}


	public struct LayerMask {
		int mask;
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int m) { LayerMask l; l.mask = m; return l; }
	}


	// A collider is a box centred on its object, one world unit along each axis times the object's scale, aligned with the world axes.
	public class Collider : Component {
		internal virtual bool Raycast(Ray ray, out float distance) {
			Vector3 c = transform.position, e = Abs(transform.lossyScale) * 0.5f;
			float tMin = 0, tMax = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { c.x - e.x, c.y - e.y, c.z - e.z }, hi = { c.x + e.x, c.y + e.y, c.z + e.z };
			distance = 0;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tMin = Math.Max(tMin, t1); tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			distance = tMin;
			return true;
		}

		internal virtual bool Overlaps(Vector3 centre, float radius) {
			Vector3 c = transform.position, e = Abs(transform.lossyScale) * 0.5f;
			Vector3 nearest = new Vector3(Clamp(centre.x, c.x - e.x, c.x + e.x), Clamp(centre.y, c.y - e.y, c.y + e.y), Clamp(centre.z, c.z - e.z, c.z + e.z));
			return Vector3.Distance(nearest, centre) <= radius;
		}

		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
		static float Clamp(float v, float lo, float hi) { return v < lo ? lo : (v > hi ? hi : v); }
	}


	// A sphere of radius 0.5 times the object's largest scale, centred on its object.
	public class SphereCollider : Collider {
		float Radius { get { Vector3 s = Abs(transform.lossyScale); return 0.5f * Math.Max(s.x, Math.Max(s.y, s.z)); } }

		internal override bool Raycast(Ray ray, out float distance) {
			Vector3 oc = ray.origin - transform.position;
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - Radius * Radius;
			distance = 0;
			float disc = b * b - c;
			if (disc < 0) return false;
			float s = (float)Math.Sqrt(disc), t = -b - s;
			if (t < 0) t = -b + s;
			if (t < 0) return false;
			distance = c <= 0 ? 0 : t;
			return true;
		}

		internal override bool Overlaps(Vector3 centre, float radius) {
			return Vector3.Distance(centre, transform.position) <= radius + Radius;
		}
	}


	// Colliders on active objects, tested against layer masks. Nothing here collides by itself, so there is no collision to ignore.
	public static class Physics {
		static IEnumerable<Collider> Colliders(int layerMask) {
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components.ToArray()) if (c is Collider && !c.destroyed) yield return (Collider)c;
			}
		}

		// The nearest hit within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = new RaycastHit();
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in Colliders(layerMask)) {
				float d;
				if (c.Raycast(ray, out d) && d <= best) {
					best = d; found = true;
					hitInfo.collider = c;
					hitInfo.hitPoint = ray.origin + ray.direction * d;
				}
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) {
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Colliders(layerMask)) if (c.Overlaps(position, radius)) list.Add(c);
			return list.ToArray();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
	}


	// Orthographic: the screen centre is the camera's position, 32 pixels make one world unit along the camera's right and up,
	// and rays run along the camera's forward. Camera.main is the first enabled camera on an active object.
	public class Camera : Behaviour {
		internal const float PixelsPerUnit = 32f;

		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects.ToArray()) {
					if (go.destroyed || !go.activeInHierarchy) continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position) {
			Transform t = transform;
			Vector3 origin = t.position + t.right * ((position.x - Screen.width / 2f) / PixelsPerUnit) + t.up * ((position.y - Screen.height / 2f) / PixelsPerUnit);
			return new Ray(origin, t.forward);
		}

		// z is the distance in front of the camera, in world units.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Transform t = transform;
			Vector3 d = position - t.position;
			return new Vector3(Vector3.Dot(d, t.right) * PixelsPerUnit + Screen.width / 2f, Vector3.Dot(d, t.up) * PixelsPerUnit + Screen.height / 2f, Vector3.Dot(d, t.forward));
		}
	}


	// Moves its object straight toward the destination at speed every frame; Stop halts it until it is given a new destination.
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f, angularSpeed = 120f, acceleration = 8f, stoppingDistance, radius = 0.5f;
		public int avoidancePriority = 50;
		Vector3 target;
		bool hasPath;

		public Vector3 destination {
			get { return hasPath ? target : transform.position; }
			set { target = value; hasPath = true; }
		}

		public void ResetPath() { hasPath = false; }

		public void Stop() { hasPath = false; }

		internal void Move() {
			if (!hasPath) return;
			Vector3 pos = transform.position, d = target - pos;
			float dist = d.magnitude, step = speed * Time.deltaTime;
			if (dist <= stoppingDistance || dist <= step) {
				transform.position = dist <= stoppingDistance ? pos : target;
				hasPath = false;
				return;
			}
			transform.position = pos + d / dist * step;
		}
	}
}
