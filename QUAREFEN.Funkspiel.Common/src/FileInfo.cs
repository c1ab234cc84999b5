using System;
using System.IO;
using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// File information.
	/// </summary>
	[DataContract]
	public class FileInfo : EntityBase
	{
		#region Public Properties

		/// <summary>
		/// Gets or sets the file name.
		/// </summary>
		/// <value>The name.</value>
		[DataMember]
		public string Name
		{
			get { return _name; }
			set
			{
				if (_name == value)
					return;

				_name = value;
				ResetType();
			}
		}

		private string _name;

		/// <summary>
		/// Gets or sets the last write time.
		/// </summary>
		/// <value>The last write time.</value>
		[DataMember]
		public DateTime LastWriteTime { get; set; }

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		[DataMember]
		public FileType Type { get; private set; }

		/// <summary>
		/// Gets or sets the size.
		/// </summary>
		/// <value>The size.</value>
		[DataMember]
		public double Size { get; set; }

		/// <summary>
		/// Gets or sets the path.
		/// </summary>
		/// <value>The path.</value>
		[DataMember]
		public string Path { get; set; }

		/// <summary>
		/// Gets the local path.
		/// </summary>
		/// <value>The local path.</value>
		public string LocalPath
		{
			get
			{
				if (string.IsNullOrEmpty(this.Path))
					return string.Empty;
				return "local://files/" + System.IO.Path.GetFileName(this.Path);
			}
		}

		/// <summary>
		/// Gets the path on the disk.
		/// </summary>
		/// <value>The disc path.</value>
		public string DiscPath
		{
			get { return ConvertToDisk(this.Path); }
		}

		#endregion Public Properties

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="FileInfo" /> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="lastWriteTime">The last write time.</param>
		/// <param name="size">The size.</param>
		public FileInfo(string name, DateTime lastWriteTime, double size)
			: this(name, lastWriteTime, size, name)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="FileInfo" /> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="lastWriteTime">The last write time.</param>
		/// <param name="size">The size.</param>
		/// <param name="path">The path.</param>
		public FileInfo(string name, DateTime lastWriteTime, double size, string path)
		{
			Name = name;
			LastWriteTime = lastWriteTime;
			Size = size;
			Path = path;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileInfo" /> class.
		/// </summary>
		/// <param name="path">The path.</param>
		public FileInfo(string path)
		{
			System.IO.FileInfo fileInfo = new System.IO.FileInfo(path);

			Name = fileInfo.Name;
			LastWriteTime = fileInfo.LastWriteTime;
			Size = fileInfo.Length / 1024d;
			Path = path;
		}

		#endregion Constructors and Destructors

		#region Public Methods and Operators

		/// <summary>
		/// Converts the specified server path to the disk path.
		/// </summary>
		/// <param name="path">The server path.</param>
		/// <returns>System.String. The path on the disk.</returns>
		public static string ConvertToDisk(string path)
		{
			if (string.IsNullOrEmpty(path))
				return string.Empty;

			return ConfigurationBase.ApplicationData + "\\files\\" + System.IO.Path.GetFileName(path);
		}

		#endregion Public Methods and Operators

		private void ResetType()
		{
			switch ((System.IO.Path.GetExtension(this.Name) ?? string.Empty).ToLowerInvariant())
			{
				case ".wav":
				case ".mp3":
				case ".wma":
					this.Type = FileType.Audio;
					return;

				case ".jpg":
				case ".jpeg":
				case ".gif":
				case ".png":
					this.Type = FileType.Image;
					return;

				case ".dll":
					if (this.Name.EndsWith(".Skin.dll", StringComparison.OrdinalIgnoreCase))
						this.Type = FileType.Skin;
					else
						this.Type = FileType.Extension;
					return;

				default:
					this.Type = FileType.Unknown;
					return;
			}
		}

		#region Equals and HashCode

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">Der Vergleichs-<see cref="object" />.</param>
		/// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			if (!(obj is FileInfo))
				return false;

			FileInfo other = obj as FileInfo;

			return this.LocalPath.Equals(other.LocalPath);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
		public override int GetHashCode()
		{
			return this.LocalPath.GetHashCode();
		}

		#endregion Equals and HashCode
	}
}
