// Stand-in for the Unity engine: input, the camera and 2D physics. The screen is measured in world units, and a
// finger and the mouse that Unity makes from it are one pointer that the host sets for the next frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		Escape
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Vector3 pointer, next, last;
		static bool pointerDown, escape;
		internal static bool down, wasDown;

		/// <summary>Where the pointer is, and whether it is held, in the next frame.</summary>
		public static void SetPointer(Vector2 position, bool held)
		{
			next = position;
			pointerDown = held;
		}

		public static void SetKey(KeyCode key, bool held)
		{
			escape = key == KeyCode.Escape && held;
		}

		public static Vector3 mousePosition { get { return pointer; } }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && down;
		}

		public static bool GetKey(KeyCode key)
		{
			return key == KeyCode.Escape && escape;
		}

		public static int touchCount { get { return down || wasDown ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			TouchPhase phase = !wasDown ? TouchPhase.Began : !down ? TouchPhase.Ended : pointer == last ? TouchPhase.Stationary : TouchPhase.Moved;
			return new Touch { position = pointer, phase = phase };
		}

		internal static void BeginFrame()
		{
			pointer = next;
			down = pointerDown;
		}

		internal static void EndFrame()
		{
			wasDown = down;
			last = pointer;
		}

		internal static void Clear()
		{
			pointer = next = last = Vector3.zero;
			pointerDown = escape = down = wasDown = false;
		}
	}

	public class Camera : Component
	{
		public static Camera main
		{
			get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}

	public class Collider2D : Component
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		Vector3 Half()
		{
			Vector3 s = transform.Scale();
			return new Vector3(System.Math.Abs(size.x * s.x) / 2, System.Math.Abs(size.y * s.y) / 2);
		}

		internal bool Holds(Vector2 point)
		{
			Vector3 h = Half(), c = transform.position;
			return System.Math.Abs(point.x - c.x) <= h.x && System.Math.Abs(point.y - c.y) <= h.y;
		}

		internal bool Overlaps(BoxCollider2D other)
		{
			Vector3 h = Half() + other.Half(), d = transform.position - other.transform.position;
			return System.Math.Abs(d.x) < h.x && System.Math.Abs(d.y) < h.y;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform;
	}

	public static class Physics2D
	{
		/// <summary>A hit for each active box that holds the origin: the scripts cast from a point along itself.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
		{
			return Engine.Colliders().Where(c => c.Holds(origin)).Select(c => new RaycastHit2D { collider = c, transform = c.transform }).ToArray();
		}
	}
}
