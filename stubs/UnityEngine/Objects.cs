// Stand-in for the Unity engine's scene objects: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour and the built-in components the scripts use. Nothing is drawn; Engine.cs runs them.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// Scene objects live in one engine list that the finders search, counting only active
	/// non-asset objects; copies are made and woken through the engine, and destruction is queued
	/// with a due time.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object tests false and equals null, as in Unity.
		public static implicit operator bool (Object o) { return !(o is null) && !o.destroyed; }
		public static bool operator == (Object a, Object b) {
			bool liveA = a, liveB = b;
			return liveA && liveB ? ReferenceEquals(a, b) : liveA == liveB;
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object other && this == other; }
		public override int GetHashCode () { return base.GetHashCode(); }

		public static Object Instantiate (Object original) {
			// Only a GameObject can be copied here, and any other Object throws at the cast,
			// whereas Unity also copies components.
			GameObject copy = Engine.Copy((GameObject)original);
			Engine.Wake(copy);
			return copy;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = Engine.Copy((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake(copy);
			return copy;
		}

		public static void Destroy (Object obj) { Destroy(obj, 0); }
		public static void Destroy (Object obj, float t) { if (obj) Engine.doomed.Add((obj, Time.time + t)); }

		// Active scene objects only.
		public static T[] FindObjectsOfType<T> () where T : Component {
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy) found.AddRange(go.GetComponents<T>());
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool asset;
		public string tag = "Untagged";
		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;

		// A new object joins the loaded scene.
		public GameObject (string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && !asset && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// In this stub no Awake runs when the component is added, whereas Unity runs it at once on
		/// an active object.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		public T[] GetComponents<T> () where T : Component {
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T t) found.Add(t);
			return found.ToArray();
		}

		public bool CompareTag (string t) { return tag == t; }

		public void SetActive (bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy) Engine.Wake(this);
		}

		public void SendMessage (string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		// Calls the method, public or not, on every script of an active object.
		public void SendMessage (string methodName, object value, SendMessageOptions options) {
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour b && Engine.Call(b, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// In this stub only an exact name matches, whereas Unity's GameObject.Find also takes a
		/// path with slashes.
		/// </summary>
		public static GameObject Find (string name) {
			return Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.objects.Find(go => go.tag == tag && go.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
		public bool CompareTag (string tag) { return gameObject.CompareTag(tag); }
		// Called on each component of a copy made by Instantiate, after its fields are set.
		internal virtual void Copied () {}
	}

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Vector3 lossyScale {
			get { return parentTransform is null ? localScale : Scale(parentTransform.lossyScale, localScale, false); }
		}

		static Vector3 Scale (Vector3 a, Vector3 b, bool divide) {
			if (!divide) return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
				localScale = parentTransform is null ? s : Scale(s, parentTransform.lossyScale, true);
			}
		}

		internal void SetParent (Transform value) {
			if (!(parentTransform is null)) parentTransform.children.Remove(this);
			parentTransform = value;
			if (!(value is null)) value.children.Add(this);
		}

		public Vector3 position {
			get { return parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set {
				localPosition = parentTransform is null ? value
					: Scale(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), parentTransform.lossyScale, true);
			}
		}

		public Quaternion rotation {
			get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		internal Vector3 TransformPoint (Vector3 p) { return position + rotation * Scale(lossyScale, p, false); }

		// Moves along the object's own axes, or along the world's with Space.World.
		public void Translate (Vector3 translation) { position = position + rotation * translation; }
		public void Translate (Vector3 translation, Space relativeTo) { position = position + (relativeTo == Space.World ? translation : rotation * translation); }

		/// <summary>
		/// Only direct children with an exact name match here, whereas Unity's Transform.Find also
		/// takes a path with slashes.
		/// </summary>
		public Transform Find (string name) { return children.Find(c => c.gameObject.name == name); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke (string methodName, float time) { Engine.Schedule(this, methodName, time, 0); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Engine.Schedule(this, methodName, time, repeatRate); }
		public void CancelInvoke () { Engine.invokes.ForEach(c => { if (c.target == this) c.done = true; }); }
		public void CancelInvoke (string methodName) {
			Engine.invokes.ForEach(c => { if (c.target == this && c.method == methodName) c.done = true; });
		}
	}

	public class Material {
		public Color color = Color.white;
		internal Vector2 textureOffset;
		/// <summary>
		/// The property name is ignored, so one offset serves every texture property, unlike Unity,
		/// which keeps one offset for each property.
		/// </summary>
		public void SetTextureOffset (string propertyName, Vector2 offset) { textureOffset = offset; }
	}

	public class Renderer : Component {
		public Material material = new Material();
		// Each copy gets its own material, as Unity's renderer.material does.
		internal override void Copied () { material = new Material { color = material.color }; }
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public class ParticleSystem : Component {
		public float startSize = 1;
	}

	// Plays no sound; the volume is kept.
	public class AudioSource : Component {
		public float volume = 1;
		public void Play () {}
	}
}
