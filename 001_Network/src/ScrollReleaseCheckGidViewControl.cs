/*
 * Release grid variant where tapping a panel whose userBox.target_type is 1 or 3 opens a profile
 * window in PRESENT_BOX mode, and long press does nothing.
 */
using UnityEngine;

public class ScrollReleaseCheckGidViewControl : ScrollReleaseItemGridViewControl
{
	#region ReleaseItemGridViewControl Function

	protected override void onClickPanel(ReleaseItemPanel panel)
	{
		// Same steps as the base class's long-press handler; other target types are ignored.
		if (panel.Content.userBox.target_type == 1 ||
		    panel.Content.userBox.target_type == 3)
		{
			// プレゼント画面からプロフィールを開く場合は贈り物返却を封じる必要があるため
			// プレゼント削除時用の選手プロフィールを開くようにする
			bool isRename = false;
			PresentReasonsData pres_reasons_data = DataBase.ManagerBase<PresentReasonsDataManager, PresentReasonsData>.Get(panel.Content.userBox.present_reason_id);
			if (pres_reasons_data != null && pres_reasons_data.can_gift == 0)
			{
                isRename = true; // 選手名を非表示
			}

			ProfileWindow profile_window = null;
			profile_window = ProfileWindow.InstantiateProfileWindow();
			if (profile_window != null)
			{
				profile_window.gameObject.SetActive(true);
				// The close callback deletes the very window it was created for, captured by the
				// lambda.
				profile_window.Init(panel.Content.userBox.target_type, panel.Content.userBox.target_value, panel.Content.userBox.cnt, (Player player) =>
					{
						// プロフィールを閉じる
						ProfileWindow.DeleteProfileWindow(profile_window);
					}, ProfileWindow.Type.PRESENT_BOX, isRename, panel.Content.userBox);
			}
		}
	}

	protected override void onLongPressPanel(ReleaseItemPanel panel)
	{
		return;
	}
	#endregion
}
