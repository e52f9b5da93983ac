// Stand-in for the parts of Unity (UnityEngine, UnityEngine.UI, TMPro) that the two plug-ins call. Not Unity: plain
// objects and components in one process, a frame loop that the host or a test steps, and asset bundles read from a
// plain text file of placeholder prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>Set by Destroy; == then treats the object as null, as Unity does.</summary>
		public bool m_destroyed;

		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		private static bool IsNull(Object o) => o is null || o.m_destroyed;

		/// <summary>Copies the object with its children and components, then calls Awake on the copy.</summary>
		public static GameObject Instantiate(GameObject original)
		{
			GameObject copy = original.Copy(null);
			copy.name += "(Clone)";
			copy.Wake();
			return copy;
		}

		/// <summary>Destroys at once, children first, calling OnDestroy on each component of a scene object.</summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_children.ToList()) Destroy(child.gameObject);
				foreach (Component c in go.m_components.ToList()) Destroy(c);
				GameObject.m_all.Remove(go);
			}
			else if (obj is Component component && !component.m_destroyed)
			{
				if (!component.gameObject.m_isAsset) component.Call("OnDestroy");
				component.gameObject.m_components.Remove(component);
			}
			obj.m_destroyed = true;
		}
	}

	public class ScriptableObject : Object
	{
	}

	public sealed class GameObject : Object
	{
		/// <summary>Every live object, scene objects and bundle assets alike; the frame loop skips the assets.</summary>
		public static readonly List<GameObject> m_all = new();

		public readonly List<Component> m_components = new();
		public readonly Transform transform;

		/// <summary>Loaded from an asset bundle: AddComponent calls no Awake and the frame loop leaves it alone.</summary>
		public bool m_isAsset;

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			m_components.Add(transform);
			m_all.Add(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			m_components.Add(component);
			if (!m_isAsset) component.Call("Awake");
			return component;
		}

		public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => activeSelf = value;

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new(name) { activeSelf = activeSelf };
			copy.transform.parent = parent;
			foreach (Component c in m_components.Where(c => c is not Transform))
			{
				// As Unity does: a new component whose public fields (the serialized ones) take the original's values.
				Component clone = (Component)Activator.CreateInstance(c.GetType());
				foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsInitOnly))
				{
					field.SetValue(clone, field.GetValue(c));
				}
				clone.gameObject = copy;
				copy.m_components.Add(clone);
			}
			foreach (Transform child in transform.m_children) child.gameObject.Copy(copy.transform);
			return copy;
		}

		internal void Wake()
		{
			foreach (Component c in m_components.ToList()) c.Call("Awake");
			foreach (Transform child in transform.m_children.ToList()) child.gameObject.Wake();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;

		public override string name
		{
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		/// <summary>Calls one of Unity's messages (Awake, Start, Update, OnDestroy) if the component declares it.
		/// An exception is logged, as Unity does, and does not reach the caller.</summary>
		internal void Call(string message)
		{
			for (Type t = GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				MethodInfo method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method == null) continue;
				try
				{
					method.Invoke(this, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogError(e.InnerException?.ToString());
				}
				return;
			}
		}
	}

	public class Transform : Component
	{
		public readonly List<Transform> m_children = new();
		private Transform m_parent;

		public Transform parent
		{
			get => m_parent;
			set
			{
				m_parent?.m_children.Remove(this);
				m_parent = value;
				value?.m_children.Add(this);
			}
		}

		/// <summary>The direct child of that name, or null.</summary>
		public Transform Find(string n) => m_children.FirstOrDefault(c => c.name == n);

		public T GetComponentInParent<T>()
		{
			for (Transform t = this; t != null; t = t.parent)
			{
				T found = t.GetComponent<T>();
				if (found != null) return found;
			}
			return default;
		}
	}

	public class MonoBehaviour : Component
	{
		public bool m_started;

		/// <summary>Runs the routine to its first yield; the frame loop goes on with it while this object lives
		/// and is active.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new() { m_owner = this, m_routine = routine };
			if (coroutine.Step()) Time.m_coroutines.Add(coroutine);
			return coroutine;
		}
	}

	public class Coroutine
	{
		public MonoBehaviour m_owner;
		public IEnumerator m_routine;
		public float m_resumeAt;

		internal bool Step()
		{
			if (!m_routine.MoveNext()) return false;
			m_resumeAt = Time.time + ((m_routine.Current as WaitForSeconds)?.m_seconds ?? 0f);
			return true;
		}
	}

	public class WaitForSeconds
	{
		public readonly float m_seconds;
		public WaitForSeconds(float seconds) => m_seconds = seconds;
	}

	/// <summary>Game time and the frame loop: Frame is the stand-in's own entry, called by the host and the tests.</summary>
	public static class Time
	{
		public static float time;
		public static readonly List<Coroutine> m_coroutines = new();

		/// <summary>Advances time by delta, calls Start once and then Update on the behaviours of every active
		/// scene object, and resumes the coroutines whose wait is over.</summary>
		public static void Frame(float delta)
		{
			time += delta;
			foreach (MonoBehaviour b in GameObject.m_all.Where(g => !g.m_isAsset && g.activeInHierarchy)
				         .SelectMany(g => g.m_components.OfType<MonoBehaviour>()).ToList())
			{
				if (b.m_destroyed) continue;
				if (!b.m_started)
				{
					b.m_started = true;
					b.Call("Start");
				}
				b.Call("Update");
			}
			foreach (Coroutine c in m_coroutines.ToList())
			{
				if (c.m_owner == null || !c.m_owner.gameObject.activeInHierarchy) m_coroutines.Remove(c);
				else if (time >= c.m_resumeAt && !c.Step()) m_coroutines.Remove(c);
			}
		}
	}

	public static class Debug
	{
		public static void LogError(object message) => Console.WriteLine("[Error  : Unity Log] " + message);
	}

	public static class Animator
	{
		public static int StringToHash(string name) => name.GetStableHashCode();
	}

	public enum KeyCode
	{
		None = 0
	}

	/// <summary>A placeholder bundle: a text file with one prefab a line, children indented by two spaces, and
	/// after a colon the components of each object by type name. Lines starting with # are comments.</summary>
	public class AssetBundle : Object
	{
		public readonly Dictionary<string, GameObject> m_assets = new();

		public static AssetBundle LoadFromStream(Stream stream)
		{
			AssetBundle bundle = new();
			List<GameObject> path = new();
			using StreamReader reader = new(stream);
			for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
			{
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
				int depth = (line.Length - line.TrimStart().Length) / 2;
				string[] parts = line.Split(':');
				GameObject go = new(parts[0].Trim()) { m_isAsset = true };
				foreach (string typeName in parts.Skip(1).SelectMany(p => p.Split(',')).Select(p => p.Trim()))
				{
					go.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null));
				}
				path.RemoveRange(depth, path.Count - depth);
				if (depth == 0) bundle.m_assets[go.name] = go;
				else go.transform.parent = path[depth - 1].transform;
				path.Add(go);
			}
			return bundle;
		}

		public T LoadAsset<T>(string name) where T : Object => m_assets.TryGetValue(name, out GameObject go) ? go as T : null;
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
	}
}

namespace TMPro
{
	public class TMP_Text : UnityEngine.MonoBehaviour
	{
		public string text = "";
		public float fontSizeMax = 72f;
		public float fontSizeMin = 18f;
	}
}
