// Stand-in for the Unity 4 engine's physics: box colliders, the character controller (an upright
// box here), ray casts and trigger messages. Written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal bool live
		{
			get { return enabled && !m_destroyed && !gameObject.m_prefab && gameObject.activeInHierarchy; }
		}

		internal Vector3 half
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
				return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			}
		}

		internal Vector3 world_center { get { return transform.TransformPoint(center); } }

		internal Vector3 local(Vector3 direction)
		{
			return Quaternion.Inverse(transform.rotation) * direction;
		}

		// Whether an upright box (a character controller) at this centre overlaps this box.
		internal bool touches(CharacterController c, Vector3 at)
		{
			Vector3 v = at - world_center, h = half, g = c.half;
			float reach = h.magnitude + g.magnitude;
			if (v.x * v.x + v.y * v.y + v.z * v.z > reach * reach)
				return false;
			Vector3 p = local(v);
			float r = Math.Max(g.x, g.z);
			return Math.Abs(p.x) < h.x + r && Math.Abs(p.y) < h.y + g.y && Math.Abs(p.z) < h.z + r;
		}
	}

	public class BoxCollider : Collider
	{
	}

	public enum CollisionFlags
	{
		/// <summary>
		/// Only two of Unity's values: Above and Below are never reported here.
		/// </summary>
		None, Sides
	}

	public class CharacterController : Collider
	{
		// Moves, unless the move would enter a solid box: then it stays and reports Sides.
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 from = world_center;
			foreach (Collider c in Physics.colliders())
			{
				// A blocked move is dropped whole here, while Unity's controller moves as far as
				// it can and slides along the obstacle.
				if (!c.isTrigger && !(c is CharacterController) && c.gameObject != gameObject
				    && c.touches(this, from + motion) && !c.touches(this, from))
					return CollisionFlags.Sides;
			}
			transform.position += motion;
			return CollisionFlags.None;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		static List<Collider> s_colliders = new List<Collider>();
		static int s_version = -1;

		// The live colliders, gathered again only after objects or components change.
		internal static List<Collider> colliders()
		{
			if (s_version == Engine.m_version)
				return s_colliders.FindAll(c => c.enabled && !c.m_destroyed);
			s_version = Engine.m_version;
			s_colliders = new List<Collider>();
			foreach (GameObject go in Engine.m_objects)
			{
				foreach (Component c in go.m_components)
				{
					Collider col = c as Collider;
					if (col != null && col.live)
						s_colliders.Add(col);
				}
			}
			return s_colliders;
		}

		internal static void clear()
		{
			s_touching.Clear();
		}

		// The nearest box that the ray enters; a box holding the start is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir.magnitude == 0)
				return false;
			float best = float.MaxValue;
			foreach (Collider c in colliders())
			{
				Vector3 h = c.half, v = c.world_center - origin;
				float t = v.x * dir.x + v.y * dir.y + v.z * dir.z, r2 = h.x * h.x + h.y * h.y + h.z * h.z;
				if (v.x * v.x + v.y * v.y + v.z * v.z - t * t > r2 || (t < 0 && t * t > r2))
					continue;
				Vector3 o = c.local(-v), d = c.local(dir);
				float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, hh = { h.x, h.y, h.z };
				float near = float.MinValue, far = float.MaxValue;
				bool inside = true;
				for (int i = 0; i < 3; i++)
				{
					inside &= Math.Abs(oo[i]) <= hh[i];
					if (Math.Abs(dd[i]) < 1e-7f)
					{
						if (Math.Abs(oo[i]) > hh[i])
							far = -1;
						continue;
					}
					float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (inside || near > far || near < 0 || near >= best)
					continue;
				best = near;
				hitInfo.collider = c;
			}
			if (hitInfo.collider == null)
				return false;
			hitInfo.distance = best;
			hitInfo.point = origin + dir * best;
			return true;
		}

		// OnTriggerEnter goes to both sides on the frame a character controller comes to overlap
		// another object's trigger box.
		internal static void triggers()
		{
			List<Collider> all = colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> enter = new List<(Collider, Collider)>();
			foreach (Collider a in all)
			{
				CharacterController c = a as CharacterController;
				if (c == null)
					continue;
				foreach (Collider t in all)
				{
					if (!t.isTrigger || t.gameObject == c.gameObject || !t.touches(c, c.world_center))
						continue;
					(Collider, Collider) pair = (c, t);
					now.Add(pair);
					if (!s_touching.Contains(pair))
						enter.Add(pair);
				}
			}
			s_touching = now;
			// Only enter messages are sent, first to the trigger's object and then to the
			// controller's. Nothing like Unity's OnTriggerStay or OnTriggerExit comes from this
			// stub.
			foreach ((Collider, Collider) pair in enter)
			{
				if (pair.Item1.live && pair.Item2.live)
					Engine.call(pair.Item2.gameObject, "OnTriggerEnter", pair.Item1);
				if (pair.Item1.live && pair.Item2.live)
					Engine.call(pair.Item1.gameObject, "OnTriggerEnter", pair.Item2);
			}
		}
	}
}
