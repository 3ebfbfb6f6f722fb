/*
 * Shows a team's tactics skills in a scrollable window built from a resource prefab. Open
 * activates the window, registers it with the back-button manager and rebuilds its contents, and
 * Close reverses both steps. The rebuild clears earlier panels and groups the team's
 * EditTacticsSkillList by target team type and trigger attack turn type. It clones the template
 * panel once per non-empty group, or shows the not-found text when there are no skills, then
 * scrolls to the top and forces a layout pass.
 */
namespace FormationMenu {
	using System.Linq;
	using UnityEngine;
	using UnityEngine.UI;

	public class TacticsSkillWindow : MonoBehaviour {
		public ScrollRect e_ScrollRect;
		public GameObject e_PanelRootObj;
		public TacticsSkillPanel e_PanelBase;
		public Text e_TextNotFound;

		public TacticsSkillWindow() {
		}

		void Update() {
			BackButtonManager.Instance.BackButtonProc(this.gameObject, OnClickReturnButton);
		}

		public static TacticsSkillWindow CreateWindow() {
			TacticsSkillWindow window = null;

			if (window == null) {
				// Every call loads and instantiates a new copy; null comes back only when the
				// prefab resource is not found.
				GameObject prefab = Resources.Load("Common/MenuCommon/TacticsSkillWindow") as GameObject;
				if (prefab == null) {
					return null;
				}
				GameObject obj = Instantiate(prefab) as GameObject;
				window = obj.GetComponent<TacticsSkillWindow>();
			}

			return window;
		}

		/// <summary>
		/// ウインドウを開く
		/// </summary>
		public void Open(Team targetTeam) {
			gameObject.SetActive(true);
			// Pairs with DeleteList in Close; while registered, BackButtonProc in Update calls
			// OnClickReturnButton.
			BackButtonManager.Instance.AddList(this.gameObject, false);
			this.init(targetTeam);
		}

		/// <summary>
		/// ウインドウを閉じる
		/// </summary>
		public void Close() {
			gameObject.SetActive(false);
			BackButtonManager.Instance.DeleteList(this.gameObject);
		}

		/// <summary>
		/// はいボタン.
		/// </summary>
		public void OnClickOkButton() {
			Sound.PlayDecideSE();
			this.Close();
		}

		/// <summary>
		/// キャンセルボタン.
		/// </summary>
		public void OnClickReturnButton() {
			Sound.PlayCancelSE();
			this.Close();
		}

		/// <summary>
		/// スキル一覧ボタン.
		/// </summary>
		public void OnClickSkillListButton() {
			int help_id = GameConstantDataManager.Get("HELP_MENU_ID_TACTICS").intValue;
			StartCoroutine(HelpWindowManager.mInstance.Open(help_id));
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		void init(Team targetTeam) {
			var editTacticsSkillList = targetTeam.EditTacticsSkillList;

			// The template stays hidden; only its clones are switched on.
			this.e_PanelBase.gameObject.SetActive(false);

			Transform[] list = e_PanelRootObj.GetComponentsInChildren<Transform>();
			// Counting down to index 1 skips index 0, the root's own Transform, so only
			// descendants are destroyed and the template is spared.
			for (int i = list.Length - 1; i > 0; i--) {
				if (!list[i].gameObject.Equals(this.e_PanelBase.gameObject)) {
					Destroy(list[i].gameObject);
				}
			}

			if (editTacticsSkillList == null || editTacticsSkillList.Count == 0) {
				e_TextNotFound.gameObject.SetActive(true);
			} else {
				e_TextNotFound.gameObject.SetActive(false);
				// 支援カード戦略を対象タイプ, 発動ターンタイプでグループ分けして表示
				foreach (TacticsSkillData.TargetTeamType teamType in System.Enum.GetValues(typeof(TacticsSkillData.TargetTeamType))) {
					foreach (TacticsSkillData.TriggerAttackTurnType atkType in System.Enum.GetValues(typeof(TacticsSkillData.TriggerAttackTurnType))) {
						var tskills = editTacticsSkillList
							.Where(x => {
								return x.tacticsSkill.target_team_type == teamType && x.tacticsSkill.trigger_attack_turn_type == atkType;
							})
							.ToArray();
						if (tskills.Length == 0) {
							continue;
						}
						
						GameObject panel = GameObject.Instantiate(this.e_PanelBase.gameObject, this.e_PanelRootObj.transform) as GameObject;
						panel.SetActive(true);
						TacticsSkillPanel tacticsSkillPanel = panel.GetComponent<TacticsSkillPanel>();

						tacticsSkillPanel.Init(teamType, atkType, tskills);
					}
				}
			}
			// 1.0 is the top of the scroll area; the rebuild and forced canvas update let the
			// parent LayoutGroup size the new panels at once.
			this.e_ScrollRect.verticalNormalizedPosition = 1.0f;
			LayoutRebuilder.MarkLayoutForRebuild(this.transform as RectTransform);
			Canvas.ForceUpdateCanvases();
			var panelGroup = e_PanelRootObj.transform.parent.GetComponent<LayoutGroup>();
			panelGroup.CalculateLayoutInputVertical();
			panelGroup.SetLayoutVertical();
		}
	}
}
