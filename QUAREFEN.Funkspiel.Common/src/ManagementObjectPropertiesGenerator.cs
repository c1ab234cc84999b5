namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Contains methods for generating properties of the managmentobject.
	/// </summary>
	public static class ManagementObjectPropertiesGenerator
	{
		/// <summary>
		/// Replace special chars.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>System.String.</returns>
		public static string ReplaceSpecialChars(string name)
		{
			if (name == null)
				return null;

			// A leading hyphen and the whitespace after it are dropped, so "- Nord" becomes
			// "Nord".
			if (name.StartsWith("-"))
				name = name.Substring(1).TrimStart();

			// Spaces become hyphens before the runs are collapsed, so up to four consecutive
			// spaces end as one hyphen. Umlauts are replaced after lowercasing, which covers "Ä"
			// too.
			return name.ToLower().Replace(" ", "-").Replace("---", "-").Replace("--", "-")
				.Replace(".", "").Replace("ß", "ss")
				.Replace("ä", "ae").Replace("ö", "oe").Replace("ü", "ue");
		}

		/// <summary>
		/// Creates the shortname of the loop.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>System.String.</returns>
		public static string CreateShortname(string name)
		{
			if (name == null)
				return null;

			// "Funkspiel Nord" becomes "nord".
			name = name.ToLower().Replace("funkspiel", "").Trim();
			return ReplaceSpecialChars(name);
		}

		/// <summary>
		/// Creates the name of the db.
		/// </summary>
		/// <param name="shortname">The shortname.</param>
		/// <returns>System.String.</returns>
		public static string CreateDbName(string shortname)
		{
			if (shortname == null)
				return null;

			// For example, "nord-ost" gives "funkspiel_nord_ost".
			return "funkspiel_" + shortname.Replace("-", "_");
		}

		/// <summary>
		/// Creates the link.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>System.String.</returns>
		public static string CreateLink(string name)
		{
			if (name == null)
				return null;

			// Uses the full name rather than the shortname, so "Funkspiel Nord" yields the host
			// label "funkspiel-nord".
			name = ReplaceSpecialChars(name);
			return string.Format("http://{0}.loops.example/", name);
		}
	}
}
