using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BrariVan.Core.Configuration
{
	#region INIWrapper Class

	/// <summary>
	/// Reads and writes the keys of an INI file: [Section] lines, then Key=Value lines; lines
	/// starting with ; are comments. Section and key names are matched ignoring case.
	/// </summary>
	public class INIWrapper
	{
		#region Constructors

		internal INIWrapper(string filePath)
		{
			FilePath = filePath;
		}

		#endregion

		#region Properties

		internal string FilePath { get; private set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Null when the section or the key is missing.
		/// </summary>
		public string GetINIValue(string section, string key)
		{
			List<string> lines = File.ReadAllLines(FilePath).ToList();
			int index = FindKey(lines, section, key);
			if (index < 0)
				return null;
			string line = lines[index];
			return line.Substring(line.IndexOf('=') + 1).Trim();
		}

		/// <summary>
		/// The default when the key is missing or not a whole number.
		/// </summary>
		public int GetINIIntegerValue(string section, string key, int defaultValue)
		{
			int value;
			return Int32.TryParse(GetINIValue(section, key), out value) ? value : defaultValue;
		}

		/// <summary>
		/// Replaces the key's value, adding the key, and the section, when missing.
		/// </summary>
		public void WriteINIValue(string section, string key, string value)
		{
			List<string> lines = File.ReadAllLines(FilePath).ToList();
			string keyLine = key + "=" + value;
			int index = FindKey(lines, section, key);
			if (index >= 0)
			{
				lines[index] = keyLine;
			}
			else
			{
				int sectionIndex = lines.FindIndex(line => IsSection(line, section));
				if (sectionIndex < 0)
				{
					lines.Add("[" + section + "]");
					lines.Add(keyLine);
				}
				else
				{
					lines.Insert(sectionIndex + 1, keyLine);
				}
			}
			File.WriteAllLines(FilePath, lines);
		}

		public void DeleteTemporaryINIFile()
		{
			File.Delete(FilePath);
		}

		#endregion

		#region Private Methods

		private static bool IsSection(string line, string section)
		{
			return String.Equals(line.Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The index of the key's line within the section, or -1.
		/// </summary>
		private static int FindKey(List<string> lines, string section, string key)
		{
			bool inSection = false;
			for (int index = 0; index < lines.Count; index++)
			{
				string line = lines[index].Trim();
				if (line.StartsWith("["))
					inSection = IsSection(line, section);
				else if (inSection && !line.StartsWith(";") && line.Contains('=')
					&& String.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
					return index;
			}
			return -1;
		}

		#endregion
	}

	#endregion
}
