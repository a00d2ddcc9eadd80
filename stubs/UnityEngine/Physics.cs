// Stand-in for Unity's engine (UnityEngine): the camera and the rays that clicks cast through it.
using System;

namespace UnityEngine
{
	/// <summary>A perspective camera looking along +z.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;

		/// <summary>The first active camera.</summary>
		public static Camera main { get { Camera[] all = allCameras; return all.Length > 0 ? all[0] : null; } }

		public static Camera[] allCameras
		{
			get
			{
				System.Collections.Generic.List<Camera> cameras = new System.Collections.Generic.List<Camera>();
				foreach (GameObject go in Scene.sObjects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c is not null && c.enabled && go.InScene && go.activeInHierarchy)
						cameras.Add(c);
				}
				return cameras.ToArray();
			}
		}

		float Slope { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float half = Screen.height * 0.5f;
			// Aims from the camera's position along +z whatever its rotation, unlike Unity, which
			// turns the ray with the camera.
			Vector3 direction = new Vector3((position.x - Screen.width * 0.5f) / half * Slope, (position.y - half) / half * Slope, 1);
			return new Ray(transform.position, direction);
		}

		/// <summary>Where a point of the world shows on the screen, in pixels; z is its depth.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float half = Screen.height * 0.5f;
			return new Vector3(Screen.width * 0.5f + d.x / d.z / Slope * half, half + d.y / d.z / Slope * half, d.z);
		}
	}

	public class Collider : Component
	{
		bool mEnabled = true;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>The nearest enabled box collider of the scene that the ray meets.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject go in Scene.sObjects)
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box is null || !box.enabled || !go.InScene || !go.activeInHierarchy)
					continue;
				// Boxes are treated as axis-aligned, ignoring rotation, and only BoxCollider is
				// tested, unlike Unity, which orients boxes and tests every collider type.
				Vector3 scale = go.transform.lossyScale;
				Vector3 center = go.transform.position + Vector3.Scale(scale, box.center);
				Vector3 extents = Vector3.Scale(scale, box.size) * 0.5f;
				float distance;
				if (Enter(ray, center, extents, out distance) && distance < best)
				{
					best = distance;
					hitInfo = new RaycastHit { collider = box, distance = distance, point = ray.origin + ray.direction * distance };
				}
			}
			return hitInfo.collider is not null;
		}

		static bool Enter(Ray ray, Vector3 center, Vector3 extents, out float distance)
		{
			float near = 0, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] c = { center.x, center.y, center.z };
			float[] e = { Math.Abs(extents.x), Math.Abs(extents.y), Math.Abs(extents.z) };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-7f)
				{
					if (Math.Abs(o[i] - c[i]) > e[i])
					{
						distance = 0;
						return false;
					}
					continue;
				}
				float t1 = (c[i] - e[i] - o[i]) / d[i], t2 = (c[i] + e[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			// A ray starting inside a box hits it at distance 0 here, whereas Unity reports no
			// collider that contains the ray origin.
			distance = near;
			return near <= far;
		}
	}
}
