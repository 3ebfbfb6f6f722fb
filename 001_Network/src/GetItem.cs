/*
 * One received item with a result code, target type, value and count. SendType lists destination
 * codes as ints, and is_new_footballer is an int flag.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class GetItem
{
	public enum SendType
	{
		NONE = 0,
		PLAYER_FRAME = 1,
		STOCK_YARD = 2,
		PRESENT_BOX_FOR_STOCK_YARD_OVER = 3,			// ストックヤードあふれでたら
		PRESENT_BOX_FOR_DUPLICATION_PLAYER = 4, // 選手が重複したら
		POSSESSION_ITEM = 5,							// 倉庫アイテムの場合(プレイアブルはこれではない)
		PRESENT_BOX_FOR_POSSESSION_ITEM_OVER = 6,	// ストックヤードやプレイアブルのあふれ
		PRESENT_BOX_FOR_BONUS_ITEM = 7, // ボーナスアイテム
		ADD_TO_POINT = 8,
		GET_TITLE = 9,
		GET_FOMATION = 10,
		SEND_TYPE_ALL = 10
	}
	
	public int get_result;
	public int target_type;
	public int target_value;
	public int cnt;

	[JsonNonSerializedAttribute]
	public int is_new_footballer;			// 新しい選手か
}
