// Stand-in for UnityEngine's Component (engine not rebuilt): a part of a GameObject that the frame loop drives.
namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		internal bool enableSent;
		internal bool started;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go == null ? null : go.transform; }
		}

		internal override string GetName()
		{
			return go == null ? base.GetName() : go.name;
		}

		internal override void SetName(string value)
		{
			if (go == null)
			{
				base.SetName(value);
			}
			else
			{
				go.name = value;
			}
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		// Whether the frame loop treats this component as running (active object, and enabled if a Behaviour).
		internal virtual bool IsEnabledSelf
		{
			get { return true; }
		}

		// Called on the copy after Instantiate copied the fields; engine-side types rebuild private state here.
		internal virtual void OnCloned(Component original)
		{
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return go.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return go.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return go.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return go.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName, object value)
		{
			go.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			go.SendMessage(methodName, options);
		}
	}
}
