using System.IO;

namespace BrariVan.Core.Configuration
{
	/// <summary>
	/// Moves an INI file that the store keeps as bytes to a temporary file, where INIWrapper reads
	/// and writes its keys, and back.
	/// </summary>
	public static class INIHandler
	{
		/// <summary>
		/// Writes the bytes to a file of that name in the temporary folder.
		/// </summary>
		public static INIWrapper ConvertByteArrayToFile(string fileName, byte[] content)
		{
			string path = Path.Combine(Path.GetTempPath(), fileName);
			File.WriteAllBytes(path, content);
			return new INIWrapper(path);
		}

		public static byte[] ConvertINIFileToByteArray(INIWrapper wrapper)
		{
			return File.ReadAllBytes(wrapper.FilePath);
		}
	}
}
