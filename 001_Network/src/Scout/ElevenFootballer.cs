/*
 * Shows one footballer from a scout result list: flag, position, rarity and specialty icons, the
 * name with playing year, level, total, and an optional payout line and release button. Init fills
 * the row and keeps the result's index and a private player instance. ClickPanel uses that
 * instance to build an avatar for a profile window, and ClickReleaseButton hands the index back to
 * the owning ScoutScene. SetActive(false) runs clear, which blanks every widget and drops the
 * player instance, so the row needs a new Init after being hidden.
 */
using System;
using Scout;

using UnityEngine;
using UnityEngine.UI;

// ================================================================================================================================
// Namespace
// ================================================================================================================================
namespace Scout {
		// ================================================================================================================================
		// 11list選手結果
		// ================================================================================================================================
		public class ElevenFootballer : ScoutBase {

				//! スカウトシーン
				public ScoutScene eScoutScene;

				//! アイコン 国籍
				public RawImage eIconNationality;

				//! アイコン ポジション
				public RawImage eIconPosition;

				//! テキスト 名前
				public Text eTextName;

				//! アイコン レアリティ
				public RawImage eIconRarity;

				//! アイコン スペシャリティ
				public RawImage eIconSpeciality;

				//! テキスト レベルタイトル
				public Text eTextLevelTitle;

				//! テキスト レベル
				public Text eTextLevel;

				//! テキスト 合計
				public Text eTextTotal;

				//! テキスト 支払い結果
				public Text eTextPayee;

				//! ボタン パネル
				public Button eButtonPanel;

				//! ボタン リリース
				public Button eButtonRelease;

				//! テキスト リリース
				public Text eTextRelease;

				//! 選手データ
				private OwnedFootballerData	m_player_data = null;

				//! 結果のインデックス
				private int					m_result_index = 0;





				// ================================================================================================================================
				// アクティブ状態を設定
				// ================================================================================================================================
				public override void SetActive (bool active)
				{
						base.SetActive(active);
						if(active == false) {
								this.clear();
						}
				}
				
				// ================================================================================================================================
				// 初期化
				// ================================================================================================================================
				public void Init (ref OwnedFootballerData player_data, int level, int gacha_result, bool release, int index)
				{
						this.clear();

						if (player_data != null) {
								// The row keeps its own OwnedFootballerData instance, built from
								// the four ids and filled by ParamCopyFrom. When clear later nulls
								// this instance's data fields, the fields of the caller's object
								// stay as they were.
								this.m_player_data = new OwnedFootballerData(player_data.id, player_data.user_id,player_data.footballer_type, player_data.footballer_id);
								this.m_player_data.ParamCopyFrom(player_data);

								GameCommonManager.SetNationalityImage(this.eIconNationality.gameObject, player_data.commonData.nationality_id, true);
							
								this.eTextName.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), player_data.commonData.name,player_data.commonData.playing_year);
							
								GameCommonManager.SetPositionImage(this.eIconPosition.gameObject, player_data.commonData.position_id);
							
								GameCommonManager.SetRareStarImage(this.eIconRarity.gameObject, player_data.commonData.rarity_id);
								// The boolean returned by SetRarityShortImage decides whether the
								// specialty icon is shown at all.
								this.eIconSpeciality.gameObject.SetActive(GameCommonManager.SetRarityShortImage(this.eIconSpeciality.gameObject, player_data.commonData.other_pc_footballers_specialty_id));
							
								this.eTextLevelTitle.text = TextDataManager.Change("MSG_GACHARESULT_T_CHECK32");
							
								// The level comes from the caller's level argument, not from
								// player_data, so the row shows whatever the result screen passes
								// in.
								this.eTextLevel.text = string.Format(TextDataManager.Change("MSG_GACHARESULT_T_CHECK33"), level);

								this.eTextTotal.text = string.Format(TextDataManager.Change("MSG_GACHARESULT_T_CHECK35"), player_data.GetTotal());

								// The payout line and the release button are shown only when
								// release is true; their texts are filled either way.
								this.eTextPayee.gameObject.SetActive(release);
								this.eTextPayee.text = ScoutScene.GetPayeeText(gacha_result);

								this.eButtonRelease.gameObject.SetActive(release);
								this.eTextRelease.text = TextDataManager.Change("MSG_GACHARESULT_B_RELEASE");
						}

						// The index is stored even when player_data is null. It is the value
						// ClickReleaseButton passes to ScoutScene to identify this result.
						this.m_result_index = index;
				}

				// ================================================================================================================================
				// パネルをクリック
				// ================================================================================================================================
				public void ClickPanel ()
				{
						// Each click creates a fresh avatar under this row's transform from the
						// stored player instance. The profile window opens only if the avatar
						// exists and carries a Player component.
						var avatar = this.m_player_data.CreateAvatar(base.transform, null, true, 117);

						if (avatar != null ) {
								Player player = avatar.gameObject.GetComponent<Player>();

								if (player != null) {
										var profileWindow = ProfileWindow.InstantiateProfileWindow();

										profileWindow.Init(
												player,
												(_player) =>
												{
														// The close callback removes the window, then
														// destroys the Player's GameObject and, after
														// CleanAvatar, the avatar's GameObject. Each click's
														// avatar therefore lives only as long as its window.
														ProfileWindow.DeleteProfileWindow(profileWindow);

														GameObject.Destroy(player.gameObject);
														player = null;
														avatar.CleanAvatar(PlayerAvatar.AvatarController.AccessFlag.Normal);
														GameObject.Destroy(avatar.gameObject);
														avatar = null;
												},
												ProfileWindow.Type.SCOUT_RESULT,
												null,
												false,
												null,
												null
										);
								}
						}
						// The decide sound plays on every click, even when no avatar or window was
						// created.
						Sound.PlayDecideSE();
				}
				
				// ================================================================================================================================
				// リリースボタンをクリック
				// ================================================================================================================================
				public void ClickReleaseButton ()
				{
						// Without an assigned ScoutScene, the release click does nothing.
						if (this.eScoutScene != null) {
								this.eScoutScene.ClickReleaseButton(this.m_result_index);
						}
				}

				// ================================================================================================================================
				// クリア
				// ================================================================================================================================
				private void clear ()
				{
						if (this.eIconNationality != null) {
								this.eIconNationality.texture = null;
						}
						
						if (this.eIconPosition != null) {
								this.eIconPosition.texture = null;
						}
						
						if (this.eTextName != null) {
								this.eTextName.text = string.Empty;
						}
						
						if (this.eIconRarity != null) {
								this.eIconRarity.texture = null;
						}
						
						if (this.eIconSpeciality != null) {
								this.eIconSpeciality.texture = null;
						}
						
						if (this.eTextLevelTitle != null) {
								this.eTextLevelTitle.text = string.Empty;
						}
						
						if (this.eTextLevel != null) {
								this.eTextLevel.text = string.Empty;
						}
						
						if (this.eTextTotal != null) {
								this.eTextTotal.text = string.Empty;
						}
						
						if (this.eTextPayee != null) {
								this.eTextPayee.text = string.Empty;
						}
						
						if (this.eTextRelease != null) {
								this.eTextRelease.text = string.Empty;
						}

						// The instance's pcData, commonData, dynamicData and levelData are nulled
						// before the field itself is dropped. After that, ClickPanel has no player
						// until the next Init.
						if (this.m_player_data != null) {
								this.m_player_data.pcData = null;
								this.m_player_data.commonData = null;
								this.m_player_data.dynamicData = null;
								this.m_player_data.levelData = null;
								this.m_player_data = null;
						}
				}

		}

}	// namespace Scout
