/*
 * XORs strings character by character, using either one integer key or a repeating string key.
 */
using System.Text;
using System.Reflection;

internal class Module1
{
	public static string DecodeString(string text, int key)
	{
		// A caller from another assembly gets null instead of a result.
		if (Assembly.GetExecutingAssembly().FullName == Assembly.GetCallingAssembly().FullName)
		{
			StringBuilder builder = new StringBuilder();
			for (int index = 0; index < text.Length; index++)
			{
				char current = text[index];
				// The cast keeps the low 16 bits, so applying the same key twice restores the
				// original text.
				builder.Append((char)(current ^ key));
			}
			return builder.ToString();
		}
		return null;
	}

	public static string SERT(string text, int key) => DecodeString(text, key);

	public static string XorEncrypt(string text, string key)
	{
		StringBuilder builder = new StringBuilder();
		for (int index = 0; index < text.Length; index++)
		{
			char current = text[index];
			// The key repeats: with a 3-char key, index 4 uses key[1]. An empty key makes the
			// modulo throw.
			int keyIndex = index % key.Length;
			char keyChar = key[keyIndex];
			char result = (char)(current ^ keyChar);
			builder.Append(result);
		}
		return builder.ToString();
	}

	/// <summary>
	/// Same steps as XorEncrypt, so either method undoes the other.
	/// </summary>
	public static string XorDecrypt(string text, string key)
	{
		StringBuilder builder = new StringBuilder();
		for (int index = 0; index < text.Length; index++)
		{
			char current = text[index];
			int keyIndex = index % key.Length;
			char keyChar = key[keyIndex];
			char result = (char)(current ^ keyChar);
			builder.Append(result);
		}
		return builder.ToString();
	}
}
