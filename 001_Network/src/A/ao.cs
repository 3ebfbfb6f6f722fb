namespace A
{
	/// <summary>
	/// The endpoints by number: each value is the Network.Api member at that position, named by
	/// its number.
	/// </summary>
	public enum ao
	{
		_6 = 6,
		_7 = 7,
		_20 = 20,
		_69 = 69,
		_70 = 70,
		_77 = 77,
		_78 = 78,
		_168 = 168,
		_194 = 194,
	}
}
