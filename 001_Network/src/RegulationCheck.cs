/*
 * A regulation check type with its data kept as an unparsed string.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class RegulationCheck
{
	public int regulation_check_type;
	public string data;
	public RegulationCheck ()
	{
	}
}
