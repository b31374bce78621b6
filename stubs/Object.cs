// Stand-in for the engine: objects, game objects, components, behaviours and transforms, with the lifecycle the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public override string ToString() => name + " (" + GetType().Name + ")";

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Only a GameObject or a Component can be cloned here, and any other Object, such as a
		/// Material, fails the cast; Unity's Instantiate clones any Object.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = source.CopyHierarchy(map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Value is Component c && !(c is Transform))
					Copier.CopyFields(pair.Key, c, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Scene.Add(copy);
			Scene.AwakeTree(copy);
			return original is GameObject ? copy : map[original];
		}

		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float seconds)
		{
			if (!obj) return;
			Scene.ScheduleDestroy(obj, Time.time + seconds);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Scene.AllObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components).Where(c => c && type.IsInstanceOfType(c)).ToList();
			var result = (Object[])System.Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result[i] = found[i];
			return result;
		}

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

		internal virtual void MarkDestroyed() => destroyed = true;
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool activeSelf = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			Scene.Add(this);
		}

		GameObject(string name, bool detached)
		{
			this.name = name;
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;

		public bool active {
			get { return activeSelf; }
			set { SetActive(value); }
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
			// Activation only sends Awake here, and no OnEnable or OnDisable is sent when the
			// object is switched on or off, unlike Unity.
			if (value && activeInHierarchy) Scene.AwakeTree(this);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (!(c is Transform) && activeInHierarchy) Scene.Awake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public Component GetComponent(string type) =>
			components.FirstOrDefault(c => c && (c.GetType().Name == type || c.GetType().FullName == type));

		public Component GetComponentInChildren(Type type) =>
			GetComponent(type) ?? transform.children.Select(t => t.gameObject.GetComponentInChildren(type)).FirstOrDefault(c => c);

		public T[] GetComponentsInChildren<T>() where T : Component =>
			components.OfType<T>().Where(c => c).Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

		public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
		public Collider collider => (Collider)GetComponent(typeof(Collider));
		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
		public GUITexture guiTexture => (GUITexture)GetComponent(typeof(GUITexture));
		public GUIText guiText => (GUIText)GetComponent(typeof(GUIText));
		public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));
		public ParticleEmitter particleEmitter => (ParticleEmitter)GetComponent(typeof(ParticleEmitter));
		public HingeJoint hingeJoint => (HingeJoint)GetComponent(typeof(HingeJoint));
		public NetworkView networkView => (NetworkView)GetComponent(typeof(NetworkView));

		public static GameObject Find(string path) => Scene.Find(path);

		internal GameObject CopyHierarchy(Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name, true) { activeSelf = activeSelf };
			map[this] = copy;
			foreach (Component c in components.Where(c => c)) {
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			Transform t = transform, ct = copy.transform;
			ct.localPosition = t.localPosition;
			ct.localRotation = t.localRotation;
			ct.localScale = t.localScale;
			foreach (Transform child in t.children.Where(x => x))
				child.gameObject.CopyHierarchy(map).transform.SetParentLocal(ct);
			return copy;
		}

		/// <summary>
		/// Destruction here only flags the object, its components and its children, and no
		/// OnDestroy message is sent, whereas Unity calls OnDestroy on the scripts being destroyed.
		/// </summary>
		internal override void MarkDestroyed()
		{
			base.MarkDestroyed();
			foreach (Component c in components) c.MarkDestroyed();
			foreach (Transform child in transform.children) child.gameObject.MarkDestroyed();
		}
	}

	public class Component : Object
	{
		GameObject owner;

		public GameObject gameObject {
			get { return owner; }
			internal set { owner = value; }
		}

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public Transform transform => owner.transform;
		public bool active { get { return owner.active; } set { owner.active = value; } }

		public Component GetComponent(Type type) => owner.GetComponent(type);
		public Component GetComponent(string type) => owner.GetComponent(type);
		public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
		public Component GetComponentInChildren(Type type) => owner.GetComponentInChildren(type);
		public T[] GetComponentsInChildren<T>() where T : Component => owner.GetComponentsInChildren<T>();

		public Rigidbody rigidbody => owner.rigidbody;
		public Collider collider => owner.collider;
		public Renderer renderer => owner.renderer;
		public GUITexture guiTexture => owner.guiTexture;
		public GUIText guiText => owner.guiText;
		public AudioSource audio => owner.audio;
		public ParticleEmitter particleEmitter => owner.particleEmitter;
		public HingeJoint hingeJoint => owner.hingeJoint;
		public NetworkView networkView => owner.networkView;
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so changing it sends nothing, while Unity's enabled property sends
		/// OnEnable and OnDisable.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) => Host.Print(message == null ? "Null" : message.ToString());
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		public Transform root => parentTransform == null ? this : parentTransform.root;

		/// <summary>
		/// World position and rotation are kept across reparenting but localScale is left as it
		/// was, whereas Unity also adjusts the scale to keep the world scale.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				SetParentLocal(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParentLocal(Transform value)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			else Scene.Remove(gameObject);
			parentTransform = value;
			if (value != null) value.children.Add(this);
			else Scene.Add(gameObject);
			if (gameObject.activeInHierarchy) Scene.AwakeTree(gameObject);
		}

		Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.FirstOrDefault(c => c && c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string path) => Find(path);

		internal IEnumerable<Transform> Descendants() =>
			children.Where(c => c).SelectMany(c => new[] { c }.Concat(c.Descendants()));

		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler.x, euler.y, euler.z);

		public void LookAt(Transform target) => LookAt(target.position);

		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d);
		}
	}

	static class Copier
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Engine components keep all their state; scripts keep their serialized fields, as a saved prefab would.
		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			bool engine = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All))
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && (engine || f.IsPublic) && Serialized(f.FieldType))
						f.SetValue(to, Copy(f.GetValue(from), map));
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
		}

		static bool Serialized(Type t) =>
			t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray && Serialized(t.GetElementType())
			|| t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || t.IsDefined(typeof(SerializableAttribute), false);

		static object Copy(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			if (value is System.Array a) {
				var copy = (System.Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Copy(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list) {
				var copy = (IList)Activator.CreateInstance(list.GetType());
				foreach (object item in list) copy.Add(Copy(item, map));
				return copy;
			}
			object clone = Activator.CreateInstance(value.GetType(), true);
			CopyFields(value, clone, map);
			return clone;
		}
	}
}
