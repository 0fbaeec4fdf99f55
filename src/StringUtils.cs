using System;
using System.Globalization;
using System.Text;

/// <summary>
/// The payload of a peer message: its values as text, separated, in UTF-8.
/// </summary>
public static class StringUtils
{
	const char separator = '|';

	public static byte[] GetBytesFromString(string text)
	{
		return Encoding.UTF8.GetBytes(text);
	}

	public static byte[] GetBytesFromParams(object[] values)
	{
		string[] texts = new string[values.Length];
		for (int i = 0; i < values.Length; i++)
		{
			texts[i] = Convert.ToString(values[i], CultureInfo.InvariantCulture);
		}
		return GetBytesFromString(string.Join(separator.ToString(), texts));
	}

	public static string[] GetStringParamsFromBytes(byte[] bytes)
	{
		return Encoding.UTF8.GetString(bytes).Split(separator);
	}
}
