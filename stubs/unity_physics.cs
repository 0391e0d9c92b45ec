// Stand-in for the Unity engine's physics (UnityEngine: Rigidbody, ForceMode, Collider, Physics,
// RaycastHit), plain but real: a body takes forces and torques, moves on the fixed step with its
// drag, and the ground (the terrain's heights and the surfaces of mesh colliders, such as runways)
// holds it up. A trigger collider meeting or leaving the ground calls OnTriggerEnter / OnTriggerExit
// on the scripts of its object. Colliders are spheres: a centre and a radius.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		internal float drag;
		internal float angular_drag = 0.05f;
		// moment of inertia for each unit of mass, about every axis
		internal float inertia = 1f;
		internal Vector3 angular_velocity;
		Vector3 force, torque, velocity_change;

		public void AddForce(float x, float y, float z) { force += new Vector3(x, y, z); }
		public void AddRelativeForce(float x, float y, float z, ForceMode mode)
		{
			Vector3 f = transform.rotation * new Vector3(x, y, z);
			if (mode == ForceMode.VelocityChange) velocity_change += f;
			else force += f;
		}
		public void AddRelativeTorque(float x, float y, float z) { torque += transform.rotation * new Vector3(x, y, z); }

		internal void integrate(float dt)
		{
			velocity = (velocity + velocity_change + force * (dt / mass)) * (1f / (1f + dt * drag));
			angular_velocity = (angular_velocity + torque * (dt / (mass * inertia))) * (1f / (1f + dt * angular_drag));
			force = torque = velocity_change = Vector3.zero;
			Transform t = transform;
			t.position = t.position + velocity * dt;
			float turn = angular_velocity.magnitude * dt * Mathf.Rad2Deg;
			if (turn > 1e-5f) t.rotation = Quaternion.normalize(Quaternion.AngleAxis(turn, angular_velocity) * t.rotation);
		}
	}

	public class Collider : Component
	{
		internal bool is_trigger;
		internal Vector3 center;
		internal float radius = 0.5f;
		// a mesh collider: the surface of its object's mesh is ground
		internal bool mesh_surface;
		internal bool touching;
		internal Vector3 world_center { get { return transform.position + transform.rotation * center; } }
	}

	public struct RaycastHit
	{
		public float distance;
		public Vector3 point;
		internal Collider collider;
	}

	public static class Physics
	{
		// The ground's height at a point and the collider it belongs to: the terrain or a mesh surface
		static List<Collider> grounds;
		static int grounds_frame = -1;
		internal static float ground(float x, float z, out Collider which)
		{
			if (grounds_frame != engine_stand_in.player.frame)
			{
				grounds_frame = engine_stand_in.player.frame;
				grounds = engine_stand_in.player.scene_objects().Where(o => o.active).Select(o => o.GetComponent<Collider>())
					.Where(c => c != null && !c.is_trigger && (c.mesh_surface || c.GetComponent<Terrain>() != null)).ToList();
			}
			float best = float.NegativeInfinity;
			which = null;
			foreach (Collider c in grounds)
			{
				if (c.destroyed) continue;
				GameObject go = c.gameObject;
				float h = float.NegativeInfinity;
				Terrain terrain = go.GetComponent<Terrain>();
				if (terrain != null)
				{
					Vector3 p = go.transform.position;
					Vector3 s = terrain.terrainData.size;
					if (x >= p.x && x <= p.x + s.x && z >= p.z && z <= p.z + s.z) h = p.y + terrain.terrainData.height_at(x - p.x, z - p.z);
				}
				else if (c.mesh_surface && go.GetComponent<MeshFilter>() is MeshFilter f && f.mesh != null)
					h = surface_height(f.mesh, go.transform.localToWorldMatrix, x, z);
				if (h > best)
				{
					best = h;
					which = c;
				}
			}
			return best;
		}

		static float surface_height(Mesh mesh, Matrix4x4 m, float x, float z)
		{
			float best = float.NegativeInfinity;
			Vector3[] v = mesh.vertices.Select(p => m.MultiplyPoint(p)).ToArray();
			int[] t = mesh.triangles;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				Vector3 a = v[t[i]], b = v[t[i + 1]], c = v[t[i + 2]];
				float d = (b.z - c.z) * (a.x - c.x) + (c.x - b.x) * (a.z - c.z);
				if (Math.Abs(d) < 1e-9f) continue;
				float l1 = ((b.z - c.z) * (x - c.x) + (c.x - b.x) * (z - c.z)) / d;
				float l2 = ((c.z - a.z) * (x - c.x) + (a.x - c.x) * (z - c.z)) / d;
				float l3 = 1f - l1 - l2;
				if (l1 < 0 || l2 < 0 || l3 < 0) continue;
				best = Math.Max(best, l1 * a.y + l2 * b.y + l3 * c.y);
			}
			return best;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d.y < -0.9999f)
			{
				float h = ground(origin.x, origin.z, out Collider below);
				if (below == null || origin.y <= h) return false;
				hit.distance = origin.y - h;
				hit.point = new Vector3(origin.x, h, origin.z);
				hit.collider = below;
				return true;
			}
			// walks the ray in one-unit steps until it goes below the ground
			for (float s = 0f; s < 20000f; s += 1f)
			{
				Vector3 p = origin + d * s;
				float g = ground(p.x, p.z, out Collider c);
				if (c == null || p.y > g) continue;
				if (s == 0f) return false;
				float lo = s - 1f, hi = s;
				for (int i = 0; i < 20; i++)
				{
					float mid = (lo + hi) / 2f;
					Vector3 q = origin + d * mid;
					if (q.y > ground(q.x, q.z, out Collider cm)) lo = mid; else hi = mid;
				}
				hit.distance = hi;
				hit.point = origin + d * hi;
				hit.collider = c;
				return true;
			}
			return false;
		}

		// The physics step: the bodies move, triggers meet or leave the ground, the ground holds bodies up
		internal static void step(float dt)
		{
			List<GameObject> all = engine_stand_in.player.scene_objects().Where(o => o.active).ToList();
			foreach (GameObject go in all)
				if (go.GetComponent<Rigidbody>() is Rigidbody body) body.integrate(dt);
			foreach (GameObject go in all)
				if (go.GetComponent<Collider>() is Collider c && c.is_trigger)
				{
					Vector3 p = c.world_center;
					float g = ground(p.x, p.z, out Collider ground_collider);
					bool touching = p.y - c.radius <= g;
					if (touching == c.touching) continue;
					c.touching = touching;
					foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
						if (b.enabled) engine_stand_in.player.call(b, touching ? "OnTriggerEnter" : "OnTriggerExit", ground_collider ?? c);
				}
			foreach (GameObject go in all)
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body == null) continue;
				float lift = 0f;
				foreach (Collider c in go.GetComponentsInChildren<Collider>())
				{
					if (c.is_trigger) continue;
					Vector3 p = c.world_center;
					lift = Math.Max(lift, ground(p.x, p.z, out Collider g) - (p.y - c.radius));
				}
				if (lift > 0f)
				{
					go.transform.position = go.transform.position + new Vector3(0f, lift, 0f);
					if (body.velocity.y < 0f) body.velocity.y = 0f;
				}
			}
		}
	}
}
