namespace A
{
	/// <summary>
	/// The kind of a server entry (ServerEntry.kind). Kinds 0, 1 and 2 are in-house servers; see
	/// ServerSettings.IsExternalServer.
	/// </summary>
	internal enum ServerKind
	{
	}
}
