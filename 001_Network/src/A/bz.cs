namespace A
{
	/// <summary>
	/// The kind of a server entry (ca.cqi). Kinds 0, 1 and 2 are in-house servers; see
	/// ServerSettings.IsExternalServer.
	/// </summary>
	internal enum bz
	{
	}
}
