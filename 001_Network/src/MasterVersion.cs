/*
 * Pairs a data name with a version number; the parameterless constructor starts from an empty name
 * and version zero.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class MasterVersion
{
	public string data_name;
	public int version;
	public MasterVersion ()
	{
		data_name = string.Empty;
		version = 0;
	}
	public MasterVersion (string dataName, int _version)
	{
		data_name = dataName;
		version = _version;
	}
}
