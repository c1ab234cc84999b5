namespace QUAREFEN.Repository
{
	/// <summary>
	/// Change state of a repository item.
	/// </summary>
	public enum ChangeState
	{
		/// <summary>
		/// The item is unchanged since its changes were last accepted.
		/// </summary>
		None,

		/// <summary>
		/// The item was changed and has to be saved.
		/// </summary>
		Dirty,
	}
}
