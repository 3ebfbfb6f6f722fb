/*
 * An achievement id, its status code and last update time.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class GetAchievement
{

	public int id;
	public int achievement_status; // 送受信用,0=>未開放、1=>報酬受け取り済み、2=>報酬受け取りまだ
	public string last_updated;

}
