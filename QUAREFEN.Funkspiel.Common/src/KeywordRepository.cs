using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Pseudo repository for keywords.
	/// </summary>
	[CollectionDataContract(Name = "KeywordRepository")]
	public class KeywordRepository : EntityRepository<Keyword>
	{
		#region Methods

		/// <summary>
		/// Creates a new keyword and appends it.
		/// </summary>
		public Keyword AddEmpty()
		{
			int newKeywordNumber = 1;

			while (true)
			{
				// The candidate has a null Info, so it matches an existing keyword only if that
				// keyword has the same text and no Info.
				Keyword keyword = new Keyword("Stichwort " + newKeywordNumber.ToString(CultureInfo.InvariantCulture));

				if (!this.Contains(keyword))
				{
					Add(keyword);
					return keyword;
				}

				newKeywordNumber++;
			}
		}

		#endregion Methods
	}
}
