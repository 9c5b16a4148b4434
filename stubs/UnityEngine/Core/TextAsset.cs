// Stand-in for UnityEngine's TextAsset (engine not rebuilt): the text of a file under Resources.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		internal TextAsset(byte[] bytes)
		{
			data = bytes;
		}

		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return System.Text.Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		public override string ToString()
		{
			return text;
		}
	}
}
