// Stand-in for Unity's UnityEngine.Resources and TextAsset: Load(path) reads a file from the
// Resources/ folder beside the program. As in Unity the path has no extension; any file named
// path.* is taken.
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] bytes;

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(bytes); }
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string file = Path.GetFileName(path);
			if (!Directory.Exists(dir))
				return null;
			foreach (string f in Directory.GetFiles(dir, file + ".*"))
				if (Path.GetFileNameWithoutExtension(f) == file)
					return new TextAsset { name = file, bytes = File.ReadAllBytes(f) };
			return null;
		}
	}
}
