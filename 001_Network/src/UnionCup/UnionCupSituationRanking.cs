/*
 * Builds the member ranking list of a union cup from a GuildCupResult. Init first frees the
 * textures of the old rows, resets the grid, sets column titles and shows the no-record message.
 * Only when some member has an in-union ranking does it switch to the record view, instantiating a
 * UnionCupMemberPanel per ranked member and adding it to eGridView. The scrollbar is shown only
 * when the list is taller than its viewport.
 */
namespace UnionCup
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	public class UnionCupSituationRanking : MonoBehaviour
	{
		public Text eRankingTitleText;

		public Text eClubNameTitleText;

		public Text eAcquisitionTitleText;

		public GameObject eRecoad;

		public ScrollRect eScrollRect;

		public GridLayoutGroup eLayout;

		public Scrollbar eScrollbar;

		public Text eNotRecoadText;

		public UnionCupSituation eUnionCupSituation;

		public GameObject eUnionCupMemberPanelPrefab;

		public ScrollGridViewControl eGridView;

		public void Init(GuildCupResult result, int schedule_id, bool history)
		{
			ReleaseRawImageTexture();
			clear();
			localize();
			if (eRecoad != null) {
				eRecoad.SetActive(false);
			}
			if (eNotRecoadText != null) {
				eNotRecoadText.gameObject.SetActive(true);
				// history only chooses which no-record message key is used.
				string id = (!history) ? "MSG_GUILD_T_NO_GAMEPLAY_DATA" : "MSG_GUILD_T_NO_JOIN_GAME";
				eNotRecoadText.text = TextDataManager.Change(id);
			}
			if (result != null && result.guild_cup_members != null) {
				List<GuildCupMember> guild_cup_members = result.guild_cup_members;
				// Sorts the result's own list in place with GuildCupMemberToSortAtInGuildRanking,
				// so rows are added in that comparer's order and the caller's list keeps the new
				// order.
				guild_cup_members.Sort(new GuildCupMemberToSortAtInGuildRanking());
				for (int i = 0; i < guild_cup_members.Count; i++) {
					// Members with no in_guild_ranking get no row; if every member lacks one, the
					// no-record view set above stays.
					if (guild_cup_members[i] != null && guild_cup_members[i].in_guild_ranking != null) {
						if (eRecoad != null) {
							eRecoad.SetActive(true);
						}
						if (eNotRecoadText != null) {
							eNotRecoadText.gameObject.SetActive(false);
						}
						if (this.eGridView != null) {
							GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(eUnionCupMemberPanelPrefab);
							if (gameObject != null) {
								UnionCupMemberPanel component = gameObject.GetComponent<UnionCupMemberPanel>();
								if (component != null) {
									component.Init(guild_cup_members[i], schedule_id);
									this.eGridView.AddObject(component.gameObject);
								}
							}
						}
					}
				}
				if (eScrollbar != null && eScrollRect != null && eLayout != null) {
					RectTransform component2 = this.eScrollRect.GetComponent<RectTransform>();
					RectTransform component3 = this.eLayout.GetComponent<RectTransform>();
					if (component2 != null && component3 != null) {
						// Compares heights, e.g. a viewport of 400 with content of 620 shows the
						// scrollbar, while 620 against 400 hides it.
						eScrollbar.gameObject.SetActive(component2.sizeDelta.y < component3.sizeDelta.y && true);
					}
				}
			}
		}

		private void clear()
		{
			if (eGridView != null) {
				eGridView.Reset();
			}
		}

		private void localize()
		{
			if (eRankingTitleText != null) {
				eRankingTitleText.text = TextDataManager.Change("MSG_COMMON_T_RANK");
			}
			if (eClubNameTitleText != null) {
				eClubNameTitleText.text = TextDataManager.Change("MSG_COMMON_T_NAME");
			}
			if (eAcquisitionTitleText != null) {
				eAcquisitionTitleText.text = TextDataManager.Change("MSG_COMMON_T_POINT");
			}
		}

		public void ReleaseRawImageTexture()
		{
			// Unloads the texture of every RawImage under eLayout, including the row icons, before
			// the grid is reset.
			RawImage[] componentsInChildren = eLayout.GetComponentsInChildren<RawImage>();
			if (componentsInChildren != null) {
				for (int i = 0; i < componentsInChildren.Length; i++) {
					Resources.UnloadAsset(componentsInChildren[i].texture);
				}
			}
		}
	}
}
