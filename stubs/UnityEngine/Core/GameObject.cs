// Stand-in for UnityEngine's GameObject (engine not rebuilt): components, activation, tags, messages, finders.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool keepOnLoad;
		Transform trans;
		string goName;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			goName = name;
			trans = new Transform();
			Attach(trans);
			Engine.RegisterGameObject(this);
		}

		internal override string GetName()
		{
			return goName;
		}

		internal override void SetName(string value)
		{
			goName = value;
		}

		public Transform transform
		{
			get { return trans; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which rejects a tag that is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		/// <summary>
		/// Any int is stored as the layer here, unlike Unity, which logs an error for a layer
		/// outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf
		{
			get { return selfActive; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = trans; t != null; t = t.parentTransform)
				{
					if (!t.go.selfActive)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (selfActive == value || destroyed)
			{
				return;
			}
			selfActive = value;
			Engine.RefreshHierarchy(this);
		}

		// --- components ---

		internal void Attach(Component c)
		{
			c.go = this;
			c.isAsset = isAsset;
			components.Add(c);
			Engine.RegisterComponent(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(System.Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add a component of type " + componentType + " to " + name);
				return null;
			}
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (System.Type req in new System.Type[] { rc.m_Type0, rc.m_Type1 })
				{
					if (req != null && GetComponent(req) == null)
					{
						if (req.IsAbstract)
						{
							Debug.LogWarning("RequireComponent: cannot add abstract " + req.Name + " to " + name);
						}
						else
						{
							AddComponent(req);
						}
					}
				}
			}
			Component c = (Component)System.Activator.CreateInstance(componentType, true);
			Attach(c);
			Engine.Refresh(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return default(T);
		}

		public Component GetComponent(System.Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				System.Type t = c.GetType();
				if (t.Name == type || t.FullName == type)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t)
				{
					list.Add(t);
				}
			}
			return list.ToArray();
		}

		public Component[] GetComponents(System.Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					list.Add(c);
				}
			}
			return list.ToArray();
		}

		internal void CollectInChildren<T>(List<T> list, bool includeInactive, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component c in components)
			{
				if (c is T t)
				{
					list.Add(t);
					if (firstOnly)
					{
						return;
					}
				}
			}
			foreach (Transform child in trans.children.ToArray())
			{
				child.go.CollectInChildren(list, includeInactive, firstOnly);
				if (firstOnly && list.Count > 0)
				{
					return;
				}
			}
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive, true);
			return list.Count > 0 ? list[0] : default(T);
		}

		public Component GetComponentInChildren(System.Type type)
		{
			foreach (Component c in GetComponentsInChildren<Component>(false))
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive, false);
			return list.ToArray();
		}

		// --- messages ---

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (destroyed)
			{
				return;
			}
			bool received = Deliver(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}

		internal bool Deliver(string methodName, object value)
		{
			if (isAsset || !activeInHierarchy)
			{
				return false;
			}
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!c.destroyed && Messages.Send(c, methodName, value))
				{
					received = true;
				}
			}
			return received;
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			for (Transform t = trans; t != null; t = t.parentTransform)
			{
				received |= t.go.Deliver(methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			SendMessageUpwards(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = Broadcast(methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		bool Broadcast(string methodName, object value)
		{
			bool received = Deliver(methodName, value);
			foreach (Transform child in trans.children.ToArray())
			{
				received |= child.go.Broadcast(methodName, value);
			}
			return received;
		}

		// --- finders ---

		public static GameObject Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			if (name.Contains("/"))
			{
				bool rootOnly = name.StartsWith("/");
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in Engine.liveObjects.ToArray())
				{
					if (go.destroyed || go.goName != first || (rootOnly && go.trans.parentTransform != null))
					{
						continue;
					}
					Transform found = slash < 0 ? go.trans : go.trans.Find(path.Substring(slash + 1));
					if (found != null && found.go.activeInHierarchy)
					{
						return found.go;
					}
				}
				return null;
			}
			foreach (GameObject go in Engine.liveObjects.ToArray())
			{
				if (!go.destroyed && go.goName == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.liveObjects.ToArray())
			{
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}
	}
}
