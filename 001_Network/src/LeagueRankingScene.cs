/*
 * Registers with SceneChanger in Awake. On init it sets the menu, hooks the return button to
 * OnButtonClickBack and builds the table text, one formatted line per ranking, sorted by rank
 * ascending.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// リーグ順位表のシーン。CareerDataManager のリーグ順位を順位順に並べる。
/// リーグ最終戦の後 (mIsResultRanking) は戻るボタンでリーグ結果発表へ、それ以外は前のシーンへ戻る
/// </summary>
public class LeagueRankingScene : SceneBaseInMenuCommon
{
	public Text eRankingText;

	void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.LEAGUE_RANKING, this);
		this.ActivateScene(false, false);
	}

	protected override void init()
	{
		base.init();

		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER_NOFOOTER);
		MenuCommon.Instance.SetOnButtonClickReturnCallback(OnButtonClickBack);

		List<string> lines = new List<string>();
		List<LeagueRanking> rankings = CareerDataManager.Instance.mLeagueRanking;
		if (rankings != null)
		{
			foreach (LeagueRanking ranking in rankings.OrderBy(r => r.ranking))
			{
				lines.Add(TextFormatter.Format(TextDataManager.Change("MSG_LEAGUERANKING_T_RANKING"),
					ranking.ranking, ranking.club_name, ranking.point, ranking.win, ranking.draw, ranking.lose, ranking.goal_diff));
			}
		}
		// The lines are joined with newlines into one label, so a null ranking list shows empty
		// text.
		eRankingText.text = string.Join("\n", lines.ToArray());
	}

	void Update()
	{
		// The back key is handled only while the scene is active.
		if (gameObject.activeInHierarchy)
		{
			BackButtonManager.Instance.BackButtonProc(gameObject);
		}
	}

	public void OnButtonClickBack()
	{
		Sound.PlayCancelSE();
		// mIsResultRanking is cleared before moving to the result scene, so a later visit goes
		// back to the previous scene.
		if (CareerDataManager.Instance.mIsResultRanking)
		{
			// リーグ結果発表に進む
			CareerDataManager.Instance.mIsResultRanking = false;
			SceneChanger.Instance.SceneChange(SceneChanger.SceneName.LEAGUE_RESULT);
		}
		else
		{
			SceneChanger.Instance.GotoPrevScene();
		}
	}
}
