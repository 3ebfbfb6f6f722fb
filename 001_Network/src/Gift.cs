/*
 * A gift entry with its id, type and state codes.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class Gift
{

	public int id;
	public int type;
	public int state;
}
