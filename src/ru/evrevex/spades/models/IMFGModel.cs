namespace ru.evrevex.spades.models
{
	/// <summary>
	/// An item of mail, friends or collections.
	/// </summary>
	public interface IMFGModel
	{
		event MainGameController.DChanged OnChangedNotRead;

		int Id { get; }
		MFGTypes Type { get; }
		bool NotRead { get; set; }
		string AvatarUrl { get; }
	}

	public interface IMFGCollection
	{
		event MainGameController.DChanged OnAdded;
		event MainGameController.DChanged OnRemoved;

		System.Collections.Generic.List<IMFGModel> Models { get; }
	}
}
