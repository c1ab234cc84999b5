using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Mission.
	/// </summary>
	[DataContract]
	public class Mission : EntityBase
	{
		/// <summary>
		/// Gets or sets the keyword.
		/// </summary>
		/// <value>The keyword.</value>
		[DataMember]
		public Keyword Keyword
		{
			get { return _keyword; }
			set
			{
				if (_keyword == value)
					return;
				_keyword = value;
				OnPropertyChanged("Keyword");
			}
		}

		private Keyword _keyword;
	}

	/// <summary>
	/// Repository for <see cref="Mission" />.
	/// </summary>
	[CollectionDataContract(Name = "MissionRepository")]
	public class MissionRepository : EntityRepository<Mission>
	{
	}
}
