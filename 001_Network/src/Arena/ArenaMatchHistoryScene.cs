/*
 * Arena match history screen. On init it switches the common menu to a layout without a footer and
 * clones a hidden text template once per history entry held by the messenger. Back is reachable
 * two ways: the device back key, checked every frame in Update, and the common menu's return
 * button. Both go through clickReturn, which refuses while a dialog or scene change is in progress
 * and otherwise moves to the arena league scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Arena
{
	// アリーナ対戦履歴シーン: the matches the messenger holds (ArenaUtility.SceneChangeArenaMatchHistories fetched them), newest first
	public class ArenaMatchHistoryScene : SceneBaseInMenuCommon
	{
		[SerializeField] private Transform e_historyListTrans = null;
		[SerializeField] private Text e_historyTextBase = null;

		// Awake処理
		private void Awake()
		{
			// シーンの登録
			SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.ARENA_MATCH_HISTORY, this);
			ActivateScene(false, false);
		}
		// アップデート
		private void Update()
		{
			// Acts only when this scene's object is the topmost registered back-key target in that
			// frame.
			BackButtonManager.Instance.BackButtonProc(this.gameObject, OnClickButtonBack);
		}
		// 初期化
		override protected void init()
		{
			base.init();

			MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
			MenuCommon.Instance.SetOnButtonClickReturnCallback(() => { clickReturn(); });

			// 履歴の一覧: each match's opponent, score, result and time as the server sends them
			e_historyTextBase.gameObject.SetActive(false);
			// The template was hidden first and each clone is switched on individually, so only
			// real entries appear. Rows are added under e_historyListTrans without clearing any
			// earlier ones.
			foreach (IDictionary history in ArenaDataManager.Instance.mMessenger.mMatchResultHistories.histories)
			{
				IDictionary opponent = history["opponent"] as IDictionary;
				Text historyText = Instantiate(e_historyTextBase) as Text;
				historyText.transform.SetParent(e_historyListTrans, false);
				// A missing opponent prints an empty club name. The result is cast to ResultType
				// and printed by its enum name, or as the bare number when no member has that
				// value.
				historyText.text = string.Format("{0}  {1} - {2}  {3}  {4}", opponent != null ? opponent["club_name"] : null, history["user_score"], history["opponent_score"],
					(ArenaMatchResult.ResultType)System.Convert.ToInt32(history["result"]), history["played_at"]);
				historyText.gameObject.SetActive(true);
			}
		}
		// ボタン：戻る
		public void OnClickButtonBack()
		{
			// The sound plays only when clickReturn actually leaves; the menu return callback
			// leaves without it.
			if (clickReturn()) { Sound.PlayDecideSE(); }
		}

		// 戻る
		private bool clickReturn()
		{
			// Returns false while any dialog is open or another scene change is running, so
			// nothing happens and no sound plays.
			if (DialogManager.mInstance.IsExistDialogAll || SceneChanger.Instance.IsSceneChanging) { return false; }

			ArenaUtility.SceneChangeArenaLeague();
			return true;
		}
	}
}
