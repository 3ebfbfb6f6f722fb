/*
 * Shows one-time tutorial dialogs keyed by Mode. Each Mode's ordinal indexes the label and
 * group-ID tables in TutorialData.Define. The label names a first-time flag in the save data.
 * CheckShow opens the dialog only while that flag is unset, and sets the flag once the dialog
 * returns.
 */
using UnityEngine;
using static SimpleTutorial.Define;


public static class SimpleTutorialManager
{
	/// <summary>
	/// The order of these members must match FirstFlagLabel and FirstFlagGroupID, because the
	/// conversions index those arrays by ordinal. MAX is a count, not a mode.
	/// </summary>
	public enum Mode
	{
		StartingMember,//スタメンにはいる
		StudyingAbroad,//留学！
		Guild,//部活で友情を深めよう！
		GuildCup,//大会で強いところと戦おう
        ClubHouse,//部室でのアドバイス
        Cup,//大会の日です
        UseCoach,// コーチを使える
        CoachDescription,// コーチの性質
        SpecialArea, // 特別区域を開放
        MAX
	}


	public delegate void Callback(Mode mode);

	public static void Show(Mode mode,Callback callback = null)
	{
		if (mode < Mode.MAX) {
			// The dialog's result is ignored; the callback only learns which mode was shown.
			DialogManager.GetInstance ().CallSimpleTutorialDialog (mode.ToGroupID(), delegate(Dialog dialog, int result) {
				if(callback != null)
				{
					callback.Invoke(mode);
				}
			});
		}
	}

	/// <summary>
	/// この関数内で
	/// 終了した場合はダイアログのチュートリアルを表示
	/// 処理が行われていないフラグの場合はコールバック呼び出し
	/// </summary>
	/// <param name="mode">Mode.</param>
	/// <param name="callback">Callback.</param>
	public static bool CheckShow(Mode mode,Callback callback = null)
	{
		if (mode.IsDisable ()) {
			SimpleTutorialManager.Show(mode,delegate(Mode m) {
				if(callback != null)
				{
					callback.Invoke(m);
				}
				// The flag is saved after the caller's callback runs, so during that callback the
				// mode still reads as not yet shown.
				SaveDataManager.Data.m_TutorialEventData.SetFirstFlag(m.ToFlagName());
			});
			// True means a dialog was requested, not that it has closed.
			return true;
		}
		return false;
	}

	public static bool IsEnable(this Mode m)
	{
		return SaveDataManager.Data.m_TutorialEventData.GetFirstFlag (m.ToFlagName ());
	}

	public static bool IsDisable(this Mode m)
	{
		return !IsEnable (m);
	}

	/// <summary>
	/// ModeをLabel変換
	/// </summary>
	/// <param name="m"></param>
	/// <returns></returns>
	public static string ToFlagName(this Mode m)
	{
		// Out-of-range modes get an empty label instead of indexing past the table.
		if (m >= Mode.MAX) {
			return string.Empty;
		}
		return TutorialData.Define.FirstFlagLabel [(int)m];
	}

	/// <summary>
	/// ModeをGroupIDに変換
	/// </summary>
	/// <param name="m"></param>
	/// <returns></returns>
	public static SimpleTutorialGroup ToGroupID(this Mode m)
	{
		if (m >= Mode.MAX) {
			return SimpleTutorialGroup.NONE;
		}
		return TutorialData.Define.FirstFlagGroupID [(int)m];
	}
}
