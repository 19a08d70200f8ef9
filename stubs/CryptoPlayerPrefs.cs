// Stand-in for CryptoPlayerPrefs, the saved settings: values are kept in a small text file in the
// working folder, one "key=value" a line, with no encryption.
using System.IO;
using System.Linq;

public static class CryptoPlayerPrefs
{
	const string path = "prefs.txt";

	public static void setSalt(int salt)
	{
	}

	public static int GetInt(string key, int defaultValue)
	{
		var line = File.Exists (path) ? File.ReadLines (path).FirstOrDefault (l => l.StartsWith (key + "=")) : null;
		return line == null ? defaultValue : int.Parse (line.Substring (key.Length + 1));
	}

	public static void SetInt(string key, int value)
	{
		var lines = File.Exists (path) ? File.ReadAllLines (path).Where (l => l.StartsWith (key + "=") == false) : Enumerable.Empty<string> ();
		File.WriteAllLines (path, lines.Append (key + "=" + value).ToArray ());
	}
}
