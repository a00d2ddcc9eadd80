// Stand-in for Unity's engine (UnityEngine): objects, components, the scene and the messages Unity sends.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Objects, components and the scene as Unity's scripts see them: each new GameObject joins
	/// Scene's list, components hang off it, and Scene finds messages such as Awake or Update by
	/// name through reflection. Refresh and RefreshTree send Awake once and OnEnable or OnDisable
	/// as activity changes; Destroy is queued until the frame ends, then runs OnDisable and
	/// OnDestroy down the hierarchy; Instantiate copies a hierarchy field by field.
	/// </summary>
	public class Object
	{
		string mName;
		[NonSerialized] internal bool mDestroyed;

		public virtual string name { get { return mName; } set { mName = value; } }

		/// <summary>Copies a GameObject and its children; the copy joins the scene.</summary>
		public static Object Instantiate(Object original)
		{
			// A component passed in fails this cast, unlike Unity, which copies its GameObject and
			// returns the copied component.
			return Scene.Clone((GameObject)original);
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			// A component passed in is ignored, unlike Unity, which removes that component; only
			// whole GameObjects are destroyed here.
			GameObject go = obj as GameObject;
			if (go is not null && !go.mDestroyed && !Scene.sPendingDestroy.Contains(go))
				Scene.sPendingDestroy.Add(go);
		}

		/// <summary>The components of that type on the scene's active objects.</summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			// Only the first matching component of each object is taken, unlike Unity, which
			// returns every match.
			foreach (GameObject go in Scene.sObjects)
				if (go.InScene && go.activeInHierarchy && go.GetComponent<T>() is not null)
					found.Add(go.GetComponent<T>());
			return found.ToArray();
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.mDestroyed;
			bool bNull = b is null || b.mDestroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}

	public class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> mComponents = new List<Component>();
		[NonSerialized] internal bool mActiveSelf = true;
		[NonSerialized] internal bool mIsPrefab;
		readonly Transform mTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			Scene.sObjects.Add(this);
		}

		public Transform transform { get { return mTransform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy { get { return mActiveSelf && (mTransform.mParent is null || mTransform.mParent.gameObject.activeInHierarchy); } }

		/// <summary>In the scene: not destroyed and not part of a prefab.</summary>
		internal bool InScene
		{
			get
			{
				Transform t = mTransform;
				while (t.mParent is not null)
					t = t.mParent;
				return !mDestroyed && !t.gameObject.mIsPrefab;
			}
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value)
				return;
			mActiveSelf = value;
			Scene.RefreshTree(this);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in mComponents)
				if (c is T)
					return (T)c;
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Scene.NewComponent(this, typeof(T));
			MonoBehaviour b = c as MonoBehaviour;
			if (b is not null)
				Scene.Refresh(b);
			return c;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Scene.Collect(this, found);
			return found.ToArray();
		}

		/// <summary>The first active object of the scene with that name.</summary>
		public static GameObject Find(string name)
		{
			// The whole name must match; Unity reads a name containing '/' as a path through the
			// hierarchy.
			foreach (GameObject go in Scene.sObjects)
				if (go.name == name && go.InScene && go.activeInHierarchy)
					return go;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T>() where T : Component { return mGameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return mGameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		[NonSerialized] internal bool mAwoken, mStarted, mEnabledSent;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				mEnabled = value;
				if (this is MonoBehaviour)
					Scene.Refresh((MonoBehaviour)this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	/// <summary>Position and scale; nothing in the game rotates, so there is no rotation.</summary>
	public class Transform : Component
	{
		[NonSerialized] internal Transform mParent;
		[NonSerialized] internal readonly List<Transform> mChildren = new List<Transform>();
		Vector3 mLocalPosition;
		Vector3 mLocalScale = Vector3.one;

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
		public Vector3 lossyScale { get { return mParent is null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); } }

		public Vector3 position
		{
			get { return mParent is null ? mLocalPosition : mParent.position + Vector3.Scale(mParent.lossyScale, mLocalPosition); }
			set
			{
				if (mParent is null)
					mLocalPosition = value;
				else
					mLocalPosition = Divide(value - mParent.position, mParent.lossyScale);
			}
		}

		/// <summary>Setting the parent keeps the world position and scale, as in Unity.</summary>
		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 pos = position;
				Vector3 scale = lossyScale;
				if (mParent is not null)
					mParent.mChildren.Remove(this);
				mParent = value;
				if (value is not null)
					value.mChildren.Add(this);
				position = pos;
				mLocalScale = value is null ? scale : Divide(scale, value.lossyScale);
				Scene.RefreshTree(gameObject);
			}
		}

		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int index) { return mChildren[index]; }

		public Transform FindChild(string name)
		{
			foreach (Transform t in mChildren)
				if (t.name == name)
					return t;
			return null;
		}

		/// <summary>
		/// Fixed world axes, and TransformDirection returns its input unchanged, unlike Unity,
		/// where both follow the object's rotation.
		/// </summary>
		public Vector3 forward { get { return Vector3.forward; } }
		public Vector3 right { get { return Vector3.right; } }
		public Vector3 up { get { return Vector3.up; } }
		public Vector3 TransformDirection(Vector3 direction) { return direction; }
		public Matrix4x4 localToWorldMatrix { get { return new Matrix4x4 { translation = position, scale = lossyScale }; } }

		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
	}

	/// <summary>The scene: its objects, the messages sent to them, copies and destruction.</summary>
	internal static class Scene
	{
		internal static readonly List<GameObject> sObjects = new List<GameObject>();
		internal static readonly List<GameObject> sPendingDestroy = new List<GameObject>();
		static readonly Dictionary<(Type, string, int), MethodInfo> sMethods = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Component NewComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = go;
			go.mComponents.Add(c);
			return c;
		}

		/// <summary>Looked up by name from the most derived type up, private ones included.</summary>
		internal static void Send(Component c, string message, params object[] args)
		{
			(Type, string, int) key = (c.GetType(), message, args.Length);
			MethodInfo method;
			if (!sMethods.TryGetValue(key, out method))
			{
				for (Type t = key.Item1; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(AllInstance))
						if (m.Name == message && m.GetParameters().Length == args.Length)
							method = m;
				sMethods[key] = method;
			}
			if (method == null)
				return;
			try
			{
				method.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		/// <summary>Awake once the object is live, OnEnable and OnDisable as it comes and goes.</summary>
		internal static void Refresh(MonoBehaviour b)
		{
			if (Host.Loading)
				return;
			bool live = b.gameObject.InScene && b.gameObject.activeInHierarchy;
			if (live && !b.mAwoken)
			{
				b.mAwoken = true;
				Send(b, "Awake");
			}
			bool on = live && b.enabled && !b.mDestroyed;
			if (on && !b.mEnabledSent)
			{
				b.mEnabledSent = true;
				Send(b, "OnEnable");
			}
			else if (!on && b.mEnabledSent)
			{
				b.mEnabledSent = false;
				Send(b, "OnDisable");
			}
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray())
				if (c is MonoBehaviour)
					Refresh((MonoBehaviour)c);
			foreach (Transform t in go.transform.mChildren.ToArray())
				RefreshTree(t.gameObject);
		}

		internal static void Collect<T>(GameObject go, List<T> found) where T : Component
		{
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.mComponents)
				if (c is T)
					found.Add((T)c);
			foreach (Transform t in go.transform.mChildren)
				Collect(t.gameObject, found);
		}

		static void Hierarchy(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform t in go.transform.mChildren)
				Hierarchy(t.gameObject, all);
		}

		/// <summary>The active, enabled behaviours of the scene, in creation order.</summary>
		internal static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in sObjects)
				if (go.InScene && go.activeInHierarchy)
					foreach (Component c in go.mComponents)
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled)
							live.Add((MonoBehaviour)c);
			return live;
		}

		/// <summary>OnDisable, then OnDestroy, down the hierarchy; then the objects are gone.</summary>
		internal static void DestroyNow(GameObject root)
		{
			if (root.mDestroyed)
				return;
			List<GameObject> all = new List<GameObject>();
			Hierarchy(root, all);
			foreach (GameObject go in all)
				foreach (Component c in go.mComponents)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b is not null && b.mEnabledSent)
					{
						b.mEnabledSent = false;
						Send(b, "OnDisable");
					}
				}
			foreach (GameObject go in all)
				foreach (Component c in go.mComponents)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b is not null && b.mAwoken)
						Send(b, "OnDestroy");
				}
			if (root.transform.mParent is not null)
				root.transform.mParent.mChildren.Remove(root.transform);
			foreach (GameObject go in all)
			{
				go.mDestroyed = true;
				foreach (Component c in go.mComponents)
					c.mDestroyed = true;
				sObjects.Remove(go);
			}
		}

		/// <summary>Runs the destructions asked for this frame, and those their OnDestroy asks for.</summary>
		internal static void FlushDestroy()
		{
			while (sPendingDestroy.Count > 0)
			{
				GameObject go = sPendingDestroy[0];
				sPendingDestroy.RemoveAt(0);
				DestroyNow(go);
			}
		}

		/// <summary>
		/// Copies as Unity does: a new component of each type, public fields copied, serializable
		/// classes and arrays copied deeply, references into the copied hierarchy pointed at the copy.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Shell(original, null, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = original.transform.position;
			RefreshTree(copy);
			return copy;
		}

		static GameObject Shell(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.mActiveSelf = original.mActiveSelf;
			map[original] = copy;
			map[original.transform] = copy.transform;
			if (parent is not null)
			{
				copy.transform.mParent = parent;
				parent.mChildren.Add(copy.transform);
			}
			foreach (Component c in original.mComponents)
				if (!(c is Transform))
					map[c] = NewComponent(copy, c.GetType());
			foreach (Transform child in original.transform.mChildren)
				Shell(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				// Private fields of game scripts are never copied, even those Unity copies because
				// they carry SerializeField.
				foreach (FieldInfo f in t.GetFields(AllInstance))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (engine || f.IsPublic))
						f.SetValue(target, CopyValue(f.GetValue(source), map));
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			object mapped;
			if (value is Object)
				return map.TryGetValue(value, out mapped) ? mapped : value;
			Type t = value.GetType();
			if (t.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
					copy.SetValue(CopyValue(source.GetValue(i), map), i);
				return copy;
			}
			// Types in System namespaces, List<T> among them, fall through as the same reference,
			// so a clone shares such a list with its original, unlike Unity, which gives the clone
			// its own.
			if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
			{
				object copy = Activator.CreateInstance(t, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
