// Stand-in of the Unity engine for running these scripts here: the object model (objects, game
// objects, components, behaviours with coroutines and invokes, transforms).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Only a null test: a destroyed object still reads as true, unlike Unity, where it reads
		/// false.
		/// </summary>
		public static implicit operator bool(Object o) => (object)o != null;

		// Clones a game object with its children, their names, tags and active states.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Copies only the object tree with names, tags, active states and local transforms,
			// and no components, unlike Unity, which copies every component.
			var clone = Clone((GameObject)original, null);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		static GameObject Clone(GameObject original, Transform parent)
		{
			var clone = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			clone.transform.parent = parent;
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localRotation = original.transform.localRotation;
			clone.transform.localScale = original.transform.localScale;
			foreach (Transform child in original.transform)
				Clone(child.gameObject, clone.transform);
			return clone;
		}

		/// <summary>
		/// Removal is immediate, unlike Unity, which destroys the object at the end of the frame.
		/// </summary>
		public static void DestroyObject(Object obj)
		{
			var go = (GameObject)obj;
			go.transform.parent = null;
			Engine.Remove(go);
		}

		public static Object[] FindObjectsOfType(Type type) =>
			Engine.Live().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true, inScene = true;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get; }
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Animation animation => GetComponent<Animation>();
		public Camera camera => GetComponent<Camera>();
		public GUIText guiText => GetComponent<GUIText>();
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// No Awake or OnEnable is sent when a component is added, unlike Unity; a behaviour first
		/// hears of it through Start at the next Engine.Frame.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		// Calls the parameterless method of that name, private too, on every behaviour of the object.
		public void SendMessage(string methodName)
		{
			bool taken = false;
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
				taken |= Engine.Send(behaviour, methodName);
			if (!taken)
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Matches a bare name only; Unity's Find also takes a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Animation animation => gameObject.animation;
		public GUIText guiText => gameObject.guiText;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal List<Routine> routines = new List<Routine>();

		public void StartCoroutine(IEnumerator routine) => Begin(routine, false);

		public void StopAllCoroutines()
		{
			foreach (var routine in routines.Where(r => !r.invoke).ToArray())
				routines.Remove(routine);
		}

		public void Invoke(string methodName, float time) => Begin(Later(methodName, time), true);

		IEnumerator Later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Engine.Send(this, methodName);
		}

		void Begin(IEnumerator routine, bool invoke)
		{
			var r = new Routine { owner = this, steps = routine, invoke = invoke };
			routines.Add(r);
			r.Step();
		}
	}

	// A coroutine, resumed by the frame loop once its frame has passed and its wait is over.
	class Routine
	{
		internal MonoBehaviour owner;
		internal IEnumerator steps;
		internal bool invoke;
		int frame;
		double wakeAt;

		internal bool Due => frame < Engine.frame && Time.now >= wakeAt && owner.routines.Contains(this);

		internal void Step()
		{
			frame = Engine.frame;
			if (!steps.MoveNext())
				owner.routines.Remove(this);
			else
				wakeAt = Time.now + (steps.Current is WaitForSeconds wait ? wait.seconds : 0);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	// Children follow their parent's position and rotation; scale is not passed on.
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 keptPosition = position;
				Quaternion keptRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = keptPosition;
				rotation = keptRotation;
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = (parent == null ? value : parent.rotation.inverse * value).normalized;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;

		public void Rotate(Vector3 eulerAngles) => rotation = rotation * Quaternion.Euler(eulerAngles);

		// Turns about its own position.
		public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle, axis) * rotation;

		public void Translate(float x, float y, float z, Space relativeTo) => position = position + new Vector3(x, y, z);

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			float yaw = MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg;
			float pitch = -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
			rotation = Quaternion.Euler(new Vector3(pitch, yaw, 0));
		}

		/// <summary>
		/// Looks only at direct children with an exact name; Unity's lookup also follows a path.
		/// </summary>
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public enum Space { World }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
}
