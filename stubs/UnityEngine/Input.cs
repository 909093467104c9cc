// Stands in for the Unity engine: input that the host sets for one frame, and the plain physics
// in which a collider is the box of its transform.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Only these keys exist, and their numbers differ from Unity's KeyCode, where for example
	/// Backspace is 8 and Space is 32.
	/// </summary>
	public enum KeyCode { None, Backspace, Return, Escape, Space, LeftArrow, RightArrow, UpArrow, DownArrow, F, F12 }

	public static class Input
	{
		private static readonly HashSet<int> buttons = new HashSet<int>();
		private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static readonly HashSet<int> nextButtons = new HashSet<int>();
		private static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		/// <summary>Buttons the host holds down across frames, as a player drags.</summary>
		internal static readonly HashSet<int> held = new HashSet<int>();
		private static string nextString = "";
		/// <summary>Where the mouse is, in screen pixels from the bottom left; it stays until moved.</summary>
		public static Vector3 mousePosition { get; set; }
		public static string inputString { get; private set; } = "";

		/// <summary>The host presses a mouse button for the next frame.</summary>
		public static void PressMouse(int button) { nextButtons.Add(button); }
		/// <summary>The host presses a mouse button from the next frame on and holds it until released.</summary>
		public static void HoldMouse(int button) { nextButtons.Add(button); held.Add(button); }
		public static void ReleaseMouse(int button) { held.Remove(button); }
		/// <summary>The host presses a key for the next frame.</summary>
		public static void PressKey(KeyCode key) { nextKeys.Add(key); if (key == KeyCode.Return) nextString += "\n"; if (key == KeyCode.Backspace) nextString += "\b"; }
		/// <summary>The host types text for the next frame.</summary>
		public static void Type(string text) { nextString += text; }

		internal static void Reset()
		{
			buttons.Clear(); keys.Clear(); held.Clear(); nextButtons.Clear(); nextKeys.Clear(); nextString = ""; inputString = "";
			mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		}
		internal static void BeginFrame()
		{
			buttons.UnionWith(nextButtons); keys.UnionWith(nextKeys); inputString = nextString;
			nextButtons.Clear(); nextKeys.Clear(); nextString = "";
		}
		internal static void EndFrame() { buttons.Clear(); keys.Clear(); inputString = ""; }

		public static bool GetMouseButtonDown(int button) { return buttons.Contains(button); }
		public static bool GetMouseButton(int button) { return buttons.Contains(button) || held.Contains(button); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// Only Fire1 answers, as mouse button 0, and any other name gives false, where Unity reads
		/// the Input Manager and throws for a name that is not set up.
		/// </summary>
		public static bool GetButtonDown(string name) { return name == "Fire1" && buttons.Contains(0); }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		/// <summary>
		/// Knows only Default and Ignore Raycast, and every other name gives -1, where Unity gives
		/// the index of any layer named in the project.
		/// </summary>
		public static int NameToLayer(string name) { return name == "Ignore Raycast" ? 2 : name == "Default" ? 0 : -1; }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		/// <summary>
		/// The box is the transform's position with lossy scale times size, ignoring rotation and
		/// shape, unlike Unity's collider bounds.
		/// </summary>
		public Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, size)); }
		}
		internal Vector3 size = Vector3.one;
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!Physics.Hits(this, ray, distance, out float d)) return false;
			hitInfo = Physics.Hit(this, ray, d);
			return true;
		}
	}
	public class BoxCollider : Collider { }
	public class CharacterController : Collider
	{
		/// <summary>Moves by speed times the frame time along the ground.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			// No gravity or collision applies and the result is always true, where Unity's
			// SimpleMove adds gravity, stops at colliders and returns whether the controller is
			// grounded.
			transform.position += new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
			return true;
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public static class Physics
	{
		/// <summary>The object the host points the mouse at; rays from a camera through the mouse hit it.</summary>
		public static GameObject Pointed { get; set; }
		private static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		private static GameObject hovered;
		private static GameObject pressed;

		internal static void Reset() { Pointed = null; hovered = null; pressed = null; touching.Clear(); }

		private static bool Passes(Collider c, int layerMask)
		{
			return c != null && c.enabled && !c.destroyed && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0;
		}

		internal static bool Hits(Collider c, Ray ray, float distance, out float at)
		{
			at = 0;
			if (ray.fromMouse) return Pointed != null && c.gameObject == Pointed;
			Bounds b = c.bounds;
			float tmin = 0, tmax = distance;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmin > tmax) return false;
			}
			at = tmin;
			return true;
		}

		internal static RaycastHit Hit(Collider c, Ray ray, float d)
		{
			// A ray through the mouse hits the pointed object where it crosses its box, else at its centre.
			Vector3 point = ray.GetPoint(d);
			if (ray.fromMouse) point = Hits(c, new Ray(ray.origin, ray.direction), Mathf.Infinity, out d) ? ray.GetPoint(d) : c.transform.position;
			// The normal is the reversed ray direction, where Unity gives the surface normal at
			// the hit point.
			return new RaycastHit { collider = c, point = point, distance = ray.fromMouse ? Vector3.Distance(ray.origin, point) : d, normal = -ray.direction };
		}

		private const int DefaultMask = ~(1 << 2);

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultMask); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>())
				if (Passes(c, layerMask) && Hits(c, ray, distance, out float d)) hits.Add(Hit(c, ray, d));
			// Sorted nearest first, where Unity's RaycastAll gives hits in no set order.
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Ray ray) { return RaycastAll(ray).Length > 0; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultMask); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			return RaycastAll(new Ray(origin, direction), distance, layerMask).Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => Passes(c, DefaultMask) && Distance(c.bounds, position) <= radius).ToArray();
		}

		private static float Distance(Bounds b, Vector3 p)
		{
			Vector3 min = b.min, max = b.max;
			var q = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
			return Vector3.Distance(p, q);
		}

		private static bool Overlap(Bounds a, Bounds b)
		{
			for (int i = 0; i < 3; i++)
				if (a.max[i] < b.min[i] || b.max[i] < a.min[i]) return false;
			return true;
		}

		/// <summary>
		/// Trigger enter and exit, then the mouse messages to the object the host points at; the object
		/// pressed gets the drag while the button is held, wherever the mouse goes, and the release.
		/// </summary>
		internal static void Step()
		{
			var colliders = Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();
			var now = new HashSet<Tuple<Collider, Collider>>();
			// Any trigger that overlaps any other collider counts, with no Rigidbody needed as
			// Unity needs, and no OnTriggerStay is ever sent.
			foreach (Collider trigger in colliders.Where(c => c.isTrigger))
				foreach (Collider other in colliders)
					if (other != trigger && other.gameObject != trigger.gameObject && Overlap(trigger.bounds, other.bounds))
						now.Add(Tuple.Create(trigger, other));
			foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
			{
				Send(pair.Item1.gameObject, "OnTriggerEnter", pair.Item2);
				Send(pair.Item2.gameObject, "OnTriggerEnter", pair.Item1);
			}
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
			{
				if (pair.Item1.destroyed || pair.Item2.destroyed) continue;
				Send(pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
				Send(pair.Item2.gameObject, "OnTriggerExit", pair.Item1);
			}
			touching.Clear();
			touching.UnionWith(now);

			GameObject pointed = Pointed != null && Pointed.activeInHierarchy && Pointed.collider != null ? Pointed : null;
			if (hovered != pointed)
			{
				if (hovered) Send(hovered, "OnMouseExit", null);
				hovered = pointed;
				if (pointed) Send(pointed, "OnMouseEnter", null);
			}
			if (pointed)
			{
				Send(pointed, "OnMouseOver", null);
				if (Input.GetMouseButtonDown(0)) { pressed = pointed; Send(pointed, "OnMouseDown", null); }
			}
			if (pressed && Input.GetMouseButton(0)) Send(pressed, "OnMouseDrag", null);
			if (pressed && !Input.held.Contains(0)) { Send(pressed, "OnMouseUp", null); pressed = null; }
		}

		private static void Send(GameObject go, string message, object value)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				if (b.enabled && !b.destroyed && b.awoken) Engine.Message(b, message, value);
		}
	}
}
