using System.IO;
using System.Text;

public class DataUtils
{
	public static string GetString(byte[] bytes)
	{
		return Encoding.UTF8.GetString(bytes);
	}

	public static void SaveStringToPath(string text, string path)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
		File.WriteAllText(path, text);
	}

	// The entries of a ';'-separated list; an empty text has none.
	public static string[] SplitStringToStringList(string text)
	{
		return text.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
	}
}
