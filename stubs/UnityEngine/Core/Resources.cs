// Stand-in for UnityEngine's Resources (engine not rebuilt): assets the host registered, or text files from Engine.ResourcesFolder.
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			return Engine.LoadResource(path);
		}

		public static Object Load(string path, System.Type systemTypeInstance)
		{
			Object asset = Engine.LoadResource(path);
			if (systemTypeInstance.IsInstanceOfType(asset))
			{
				return asset;
			}
			GameObject go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				return go.GetComponent(systemTypeInstance);
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.done = true;
			return op;
		}
	}
}
