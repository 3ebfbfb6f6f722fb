namespace Scout
{
	/// <summary>
	/// The request the scout messenger has in flight; each reply is handled for the request that
	/// was sent.
	/// </summary>
	public enum NetworkCommand
	{
		NONE,
		LOGIN,
		MASTERVERSIONS,
		GET_PLAY_GACHAS,
		PLAY_GACHA,
		CANCEL_RETRY_GACHA,
		RESET_BOX_GACHA,
		GET_GACHA_HISTORIES,
		SELL_ITEM,
	}
}
