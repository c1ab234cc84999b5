using System;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Backupinformation.
	/// </summary>
	public class Backup
	{
		#region Properties
		/// <summary>
		/// Gets or sets the time of the backup.
		/// </summary>
		/// <value>
		/// The time.
		/// </value>
		public DateTime Date { get; set; }

		/// <summary>
		/// Gets or sets the type of the backup.
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		public string Type { get; set; }

		/// <summary>
		/// Gets or sets the state of the backup.
		/// </summary>
		/// <value>
		/// The state.
		/// </value>
		public string State { get; set; }
		#endregion

		#region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="Backup"/> class.
        /// </summary>
        /// <param name="date">The date.</param>
		public Backup(DateTime date)
		{
			// Every Backup is recorded as a completed full database backup; Type and State differ
			// only if they are set afterwards through their setters.
			Date = date;
			Type = "Vollständiges Datenbank Backup";
			this.State = "Durchgeführt";
		}
		#endregion
	}
}
