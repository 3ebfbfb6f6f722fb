namespace A
{
	/// <summary>
	/// The server settings block kept in ServerSettings.Settings.
	/// </summary>
	internal class bx
	{
	}
}
