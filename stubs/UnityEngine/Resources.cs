// Stand-in for the Unity engine (not Unity): Resources.Load. A TextAsset is read from the file of
// that name (any extension) in the Resources folder; a Sprite is a blank one named after the path
// (no art here); a GameObject is the prefab that the host registered under the path.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(Sprite))
				return new Sprite { name = path };
			if (systemTypeInstance == typeof(GameObject))
			{
				GameObject prefab;
				Host.prefabs.TryGetValue(path, out prefab);
				return prefab;
			}
			string folder = Path.Combine(Host.resourcesPath, Path.GetDirectoryName(path));
			if (!Directory.Exists(folder))
				return null;
			foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
				return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
			return null;
		}
	}
}
