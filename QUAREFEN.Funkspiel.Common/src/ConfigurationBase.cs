using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using QUAREFEN.Core.DataAccess;
using QUAREFEN.Repository;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Die Konfiguration
	/// </summary>
	[DataContract]
	public abstract class ConfigurationBase
	{
		#region Properties
		/// <summary>
		/// <para>Gets the application data folder in the user's roaming environment.</para>
		/// <para>The path is %APPDATA%\QUAREFEN-Programming\ followed by the name of the entry assembly.</para>
		/// </summary>
		/// <value>The application data.</value>
		public static string ApplicationData
		{
			get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\QUAREFEN-Programming\" + Assembly.GetEntryAssembly().GetName().Name; }
		}
		#endregion

		private readonly string fileName;

		private DataContractSerializer _NOTUSE_Serializer;
		private DataContractSerializer Serializer
		{
			get
			{
				if (_NOTUSE_Serializer == null)
					_NOTUSE_Serializer = new DataContractSerializer(this.GetType());
				return _NOTUSE_Serializer;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationBase" /> class.
		/// </summary>
		/// <param name="fileName">The filename to load the configuration from.</param>
		/// <param name="relative">if set to <c>true</c> the path is relative otherwise the filename is located in the <see cref="ApplicationData" /> folder.</param>
		protected ConfigurationBase(string fileName, bool relative = false)
		{
			if (relative)
				this.fileName = fileName;
			else
			{
				this.fileName = ApplicationData + @"\" + fileName;
			}
		}

		/// <summary>
		/// Loads this instance from the given file.
		/// </summary>
		public virtual void Load()
		{
			// Vorhandensein der Datei 
			if (!FileSystem.FileExists(this.fileName))
				return;

			try
			{
				using (Stream stream = FileSystem.OpenRead(this.fileName))
				{
					object configurationFile = this.Serializer.ReadObject(stream);

					stream.Flush();

					// Werte aktualisieren
					UpdateObjectHelper.Update(this, configurationFile);
				}
			}
			catch (XmlException)
			{ }
		}

		/// <summary>
		/// Saves this instance to the given file.
		/// </summary>
		public virtual void Save()
		{
			using (Stream stream = FileSystem.OpenWrite(this.fileName))
			{
				this.Serializer.WriteObject(stream, this);
				stream.Flush();
			}
		}
	}
}
