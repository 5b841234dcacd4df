// Stand-in of the Unity engine for running these scripts here: bodies, colliders, cameras, sound
// and animation. The physics is plain: gravity, drag, frozen axes and overlap tests of
// axis-aligned boxes, with no penetration solving.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeAll = 126
	}

	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag, mass = 1;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		// A force acts over this frame; an impulse at once.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
			velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Time.deltaTime);

		public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));

		internal void Step(float dt)
		{
			if (useGravity)
				velocity.y -= 9.81f * dt;
			velocity *= 1 - drag * dt;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			transform.position += velocity * dt;
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		internal abstract Vector3 halfSize { get; }

		// Overlap of the two boxes about the objects' positions; point is the middle of the overlap.
		internal bool Overlaps(Collider other, out Vector3 point)
		{
			Vector3 a = transform.position + center, b = other.transform.position + other.center;
			Vector3 low = Max(a - halfSize, b - other.halfSize), high = Min(a + halfSize, b + other.halfSize);
			point = (low + high) / 2;
			return low.x < high.x && low.y < high.y && low.z < high.z;
		}

		static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(MathF.Max(a.x, b.x), MathF.Max(a.y, b.y), MathF.Max(a.z, b.z));
		static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(MathF.Min(a.x, b.x), MathF.Min(a.y, b.y), MathF.Min(a.z, b.z));
	}

	// Upright: height along y.
	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		internal override Vector3 halfSize => new Vector3(radius, MathF.Max(height / 2, radius), radius);
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 halfSize => size / 2;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public class CharacterController : Component { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public class AudioListener : Behaviour { }

	// Playing is printed on standard output; a sound plays until it is stopped.
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("sound: " + name);
		}

		public void Stop() => isPlaying = false;
	}

	public enum PlayMode { StopSameLayer, StopAll }

	public class Animation : Behaviour
	{
		// The clip now playing, or null.
		public string playing;

		public void Play(string animation, PlayMode mode = PlayMode.StopSameLayer) => playing = animation;

		public void Stop(string name)
		{
			if (playing == name)
				playing = null;
		}
	}
}
