/*
 * Holds the unlock-condition records, one club level and total team power per stage id, and a
 * static helper that turns the player's progress into lock decisions. GetUnlockContentNames maps a
 * range of stages to the menu text keys that stay hidden, IsLocked compares a stage with the
 * user's content_status, and GetUnlockConditionText loads the condition table on demand to build
 * the message for a locked stage. STAGE_4 is special in both the list and the lock check: a user
 * badge with arena_class above zero opens it whatever content_status says.
 */
using System;
using System.Collections.Generic;

namespace DataBase
{
	/// <summary>
	/// アンロック条件データのデータフォーマット
	/// </summary>
	[Serializable]
	public class UnlockConditonData : DataBasis
	{
		/// <summary>
		/// Matches an UnlockStage value, since GetUnlockConditionText fetches the record with
		/// (int)stage.
		/// </summary>
		public readonly int id;
		public readonly int club_level;				//	条件文で表示するレベル条件
		public readonly int total_team_power;		//	条件文で表示するトータルチームパワー条件

		//====================================================================================================
		private UnlockConditonData()
		{
		}
		protected UnlockConditonData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}
	}
}

/// <summary>
/// アンロックステージ管理クラス
/// </summary>
public class UnlockContentStageManager
{
	/// <summary>
	/// アンロックステージ
	/// Media/DataFile/consts/content_status.xlsx参照
	/// </summary>
	public enum UnlockStage : int
	{
		/// <summary>
		/// Values run from 1 (INITIAL) to 6 (FINAL); every range check in this class compares
		/// against these two ends.
		/// </summary>
		INITIAL = 1,
		STAGE_2,
		STAGE_3,
		STAGE_4,
		STAGE_5,
		FINAL,
	}

	/// <summary>
	/// アンロックしていないボタンを返す
	/// 
	/// ※ゲームステートマネージャーのユーザーデータが最初に作られたときが前提。
	/// 
	/// ※使用方法
	/// ステートが変更したときに毎回。
	/// ※GameStateManager.csで使用
	/// ※明示的にタグ（常にアクティブ）がついているボタンは表示する。
	///  （チュートリアルなどで）
	/// </summary>
	/// <returns>表示をしないボタンの名称</returns>
	/// <param name="min_stage">最小のアンロックステージ</param>
	/// <param name="max_stage">最大のアンロックステージ</param>
	public static string[] GetUnlockContentNames(int min_stage, int max_stage)
	{
		List<string> names = new List<string>();

		//	パラメータのチェック
		if (min_stage > max_stage) {
			// Invalid ranges give null, not an empty array, so callers must tell null apart from
			// nothing hidden.
			return null;
		}
		if (min_stage < (int)UnlockStage.INITIAL || max_stage > (int)UnlockStage.FINAL) {
			return null;
		}

		//	ステージごとのボタンデータ
		for (int i = min_stage; i <= max_stage; ++i) {
			// Example: min_stage 2 and max_stage 3 give MSG_CATEGORY_T_EVENT then
			// MSG_TOP_MENU_T_ABROAD, in stage order.
			switch((UnlockStage)i) {
			// インストール直後
			case UnlockStage.INITIAL	: break;
			// レベル4
			case UnlockStage.STAGE_2	: names.Add("MSG_CATEGORY_T_EVENT"); break;
			// レベル5
			case UnlockStage.STAGE_3	: names.Add("MSG_TOP_MENU_T_ABROAD"); break;
			// レベル7
			case UnlockStage.STAGE_4	: {
				//	ランク持っていたら開放
				if(GameStateManager.mUserBadge != null && GameStateManager.mUserBadge.arena_class > 0)
				{
					// This break leaves only the switch, so the arena key is skipped and the loop
					// goes on with the next stage.
					break;
				}
				names.Add("MSG_TOP_MENU_T_ARENA");
				break;
			}
			// レベル8
			case UnlockStage.STAGE_5	: names.Add("MSG_TOP_MENU_T_GUILD"); break;
			// レベル9
			case UnlockStage.FINAL		: names.Add("MSG_TOP_MENU_T_CUP"); break;
			// ここには来ない
			default						: break;
			}
		}
		// INITIAL adds nothing, so a range of 1 to 1 returns an empty array.
		return names.ToArray();
	}
	
	/// <summary>
	/// 指定したステージはロック状態か？
	/// </summary>
	/// <returns>ロック状態ならtrue</returns>
	/// <param name="stage">ステージ</param>
	public static bool IsLocked(UnlockStage stage)
	{
		// ステージ値チェック
		if (stage < UnlockStage.INITIAL || stage > UnlockStage.FINAL) {
			// A stage outside INITIAL to FINAL always counts as locked.
			return true;
		}

		UserData _user_data = GameStateManager.mUserData.mValue;

		// ゲームステートマネージャーのユーザーデータが無い場合はロック
		if (_user_data == null) {
			return true;
		}

		//ランクを持っているならば開放
		if(stage == UnlockStage.STAGE_4)
		{
			if(GameStateManager.mUserBadge != null && GameStateManager.mUserBadge.arena_class > 0)
			{
				return false;
			}
		}
		// Example: content_status 3 opens INITIAL through STAGE_3; STAGE_4 (value 4) stays locked
		// unless the arena check above already returned false.
		return _user_data.content_status < (int)stage;
	}

	//	(2)
	/// <summary>
	/// 開放条件の文言を取得する
	/// 
	/// </summary>
	/// <returns>開放条件が登録されていない場合はnull</returns>
	/// <param name="stage">ステージ</param>
	public static string GetUnlockConditionText(UnlockStage stage)
	{
		//	引数チェック
		if( stage < UnlockStage.INITIAL || stage > UnlockStage.FINAL )
		{
			return null;
		}

		//	UnlockContentDataManagerが初期化されていない場合は初期化。
		if(	DataBase.UnlockContentDataManager.IsSetup() == false )
		{
			//	これは禁じ手かもしれません
			DataBase.UnlockContentDataManager.Instance.Load();
		}

		//	指定されたステージデータの取得
		DataBase.UnlockConditonData   data = DataBase.UnlockContentDataManager.Get((int)stage);
		if(data == null)
		{
			//	データがnull
			return null;
		}

		string		ret = string.Empty;
		// With total_team_power above zero the text gets both club level and power; otherwise the
		// variant without the power condition gets the level only.
		if(data.total_team_power > 0)
		{
			//	文言取得 → 変換
			ret = TextDataManager.Change("MSG_COMMON_D_LOCKED");
			return ret.FormatWith(data.club_level,data.total_team_power);

		}
		else
		{
			//	文言取得 → 変換
			ret = TextDataManager.Change("MSG_COMMON_D_LOCKED_EXCLUSION_TOTAL_TEAM_POWER");

			return ret.FormatWith(data.club_level);
		}
	}
}
