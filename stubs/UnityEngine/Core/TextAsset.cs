// Stand-in for UnityEngine's TextAsset (engine not rebuilt): the text of a file under Resources.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset(string text)
		{
			data = System.Text.Encoding.UTF8.GetBytes(text ?? "");
		}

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

		public byte[] bytes
		{
			get { return (byte[])data.Clone(); }
		}

		public override string ToString()
		{
			return text;
		}
	}
}
