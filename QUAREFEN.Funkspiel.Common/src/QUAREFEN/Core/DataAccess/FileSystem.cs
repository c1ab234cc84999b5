using System.IO;

namespace QUAREFEN.Core.DataAccess
{
	/// <summary>
	/// Access to the files of the local file system.
	/// </summary>
	public static class FileSystem
	{
		/// <summary>
		/// Determines whether the file exists.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <returns><c>true</c> if the file exists.</returns>
		public static bool FileExists(string fileName)
		{
			return File.Exists(fileName);
		}

		/// <summary>
		/// Opens the file for reading.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <returns>The stream.</returns>
		public static Stream OpenRead(string fileName)
		{
			return File.OpenRead(fileName);
		}

		/// <summary>
		/// Opens the file for writing, creating its folder and replacing the file.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <returns>The stream.</returns>
		public static Stream OpenWrite(string fileName)
		{
			string folder = Path.GetDirectoryName(fileName);
			if (!string.IsNullOrEmpty(folder))
				Directory.CreateDirectory(folder);

			return File.Create(fileName);
		}
	}
}
