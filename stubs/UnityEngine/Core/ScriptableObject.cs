// Stand-in for UnityEngine's ScriptableObject (engine not rebuilt): a data object outside any scene.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public ScriptableObject()
		{
			Engine.otherObjects.Add(this);
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(System.Type type)
		{
			ScriptableObject so = (ScriptableObject)System.Activator.CreateInstance(type, true);
			if (!so.isAsset)
			{
				Messages.Send(so, "Awake", null);
				Messages.Send(so, "OnEnable", null);
			}
			return so;
		}
	}
}
