// Stand-in for UnityEngine's Object (the engine is not rebuilt): identity, "destroyed == null", Instantiate, Destroy, finders.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int instanceId;
		internal bool destroyed;
		internal bool isAsset;
		string objectName = "";

		public Object()
		{
			instanceId = ++nextId;
			isAsset = Engine.assetDepth > 0;
		}

		internal void InitAsCopy()
		{
			instanceId = ++nextId;
			isAsset = Engine.assetDepth > 0;
			destroyed = false;
		}

		internal virtual string GetName()
		{
			return objectName;
		}

		internal virtual void SetName(string value)
		{
			objectName = value;
		}

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a);
			bool bn = IsNull(b);
			if (an || bn)
			{
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return destroyed;
			}
			Object o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			if (destroyed)
			{
				return "null";
			}
			return name + " (" + GetType().FullName + ")";
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original))
			{
				throw new System.ArgumentException("The Object you want to instantiate is null.");
			}
			return Cloner.Instantiate(original);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
			{
				return;
			}
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj))
			{
				return;
			}
			Engine.DestroyNow(obj);
		}

		/// <summary>
		/// Any game object, root or child, is marked here, unlike Unity, which applies this only to
		/// root game objects or components on them and logs a warning otherwise.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target))
			{
				return;
			}
			GameObject go = target as GameObject;
			if (go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (go != null)
			{
				go.keepOnLoad = true;
			}
		}

		public static Object FindObjectOfType(System.Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(System.Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.liveObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			foreach (Object o in Engine.otherObjects)
			{
				if (!o.destroyed && !o.isAsset && type.IsInstanceOfType(o))
				{
					found.Add(o);
				}
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++)
			{
				result[i] = (T)all[i];
			}
			return result;
		}
	}
}
