/*
 * Carries ten nullable point values, first through tenth; a slot the response leaves out stays
 * null.
 */
using Newtonsoft.Json;



//レスポンスデータクラス
[JsonSerializable]
public class DailyGetPoint
{
	public int? get_point_1st;
	public int? get_point_2nd;
	public int? get_point_3rd;
	public int? get_point_4th;
	public int? get_point_5th;
	public int? get_point_6th;
	public int? get_point_7th;
	public int? get_point_8th;
	public int? get_point_9th;
	public int? get_point_10th;

}
