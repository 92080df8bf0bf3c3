/*
 * Keeps string settings in a text file of [Section] headers and Key=Value lines. Both methods find
 * the section by its exact header, treat it as ending at the next line starting with '[', and take
 * the first line there starting with the key and '='. A write replaces that line or inserts one
 * just before the section's end, then rewrites the whole file.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace VellazaSerialComms.INI
{
	/// <summary>
	/// A configuration file of [Section] headers and Key=Value lines. Each write rewrites the
	/// file; a missing file, section or key reads as the default.
	/// </summary>
	public class IniFile
	{
		private readonly string mPath;

		public IniFile(string path)
		{
			mPath = path;
		}

		public void IniWriteValue(string section, string key, string value)
		{
			List<string> lines = File.Exists(mPath) ? new List<string>(File.ReadAllLines(mPath)) : new List<string>();
			// A header differing in case or spacing does not match, so the write appends a new
			// section at the end of the file.
			int sectionLine = lines.IndexOf("[" + section + "]");
			if (sectionLine < 0)
			{
				lines.Add("[" + section + "]");
				lines.Add(key + "=" + value);
			}
			else
			{
				int end = sectionLine + 1;
				while (end < lines.Count && !lines[end].StartsWith("[")) end++;
				int keyLine = FindKey(lines, sectionLine + 1, end, key);
				if (keyLine < 0) lines.Insert(end, key + "=" + value);
				else lines[keyLine] = key + "=" + value;
			}
			File.WriteAllLines(mPath, lines.ToArray());
		}

		public string IniReadValue(string section, string key, string defaultValue)
		{
			if (!File.Exists(mPath)) return defaultValue;
			string[] lines = File.ReadAllLines(mPath);
			int sectionLine = Array.IndexOf(lines, "[" + section + "]");
			if (sectionLine < 0) return defaultValue;
			int end = sectionLine + 1;
			while (end < lines.Length && !lines[end].StartsWith("[")) end++;
			int keyLine = FindKey(new List<string>(lines), sectionLine + 1, end, key);
			// The value is the text after the key and '=', not trimmed; for key 'Port', the line
			// 'Port=COM3' gives 'COM3'.
			return keyLine < 0 ? defaultValue : lines[keyLine].Substring(key.Length + 1);
		}

		private static int FindKey(List<string> lines, int start, int end, string key)
		{
			for (int i = start; i < end; i++)
			{
				if (lines[i].StartsWith(key + "=")) return i;
			}
			return -1;
		}
	}
}
