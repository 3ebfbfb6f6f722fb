namespace A
{
	/// <summary>
	/// The endpoints by number, as the A.ag messages name them: each value is the Network.Api
	/// member at that position.
	/// </summary>
	public enum af
	{
		GetApplicationStatus = Network.Api.aJSON_APP,
	}
}
