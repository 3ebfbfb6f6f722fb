/*
 * Renders one entry of the scout history list for a footballer draw: when it happened, which scout
 * it came from, what it cost, and the player's flag, position, rarity, specialty, name and level.
 * Each of the three inputs may be null on its own, and any missing part is replaced by a
 * placeholder text key with its icons hidden. clear undoes both the texts and the hiding, so the
 * same row can be reused for entries that have or lack data.
 */
using System;
using Scout;

using SimpleJSON;

using UnityEngine;
using UnityEngine.UI;

// ================================================================================================================================
// Namespace
// ================================================================================================================================
namespace Scout {
		// ================================================================================================================================
		// 履歴選手
		// ================================================================================================================================
		public class HistoryFootballer : ScoutBase {

				//! テキスト 日時
				public Text eTextAt;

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

				//! テキストスカウト名
				public Text eTextScoutName;

				//! オブジェクトコスト
				public GameObject[] eObjectCost;

				//! テキストコスト名
				public Text[] eTextCostName;

				//! テキストコスト数
				public Text[] eTextCostNum;





				// ================================================================================================================================
				// アクティブ状態を設定
				// ================================================================================================================================
				public override void SetActive (bool active) 
				{
						base.SetActive(active);
						if (active == false) {
								this.clear();
						}
				}
				
				// ================================================================================================================================
				// 初期化
				// ================================================================================================================================
				public void Init (ref GachaHistory history, ref GachaSchedulesData schedule, ref OwnedFootballerData player_data)
				{
						// Clearing first re-activates the nationality, position and rarity icons
						// that the unknown-player branch below hides.
						this.clear();

						if (player_data != null) {
								GameCommonManager.SetNationalityImage(this.eIconNationality.gameObject, player_data.commonData.nationality_id, true);
								
								this.eTextName.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), player_data.commonData.name,player_data.commonData.playing_year);
								
								GameCommonManager.SetPositionImage(this.eIconPosition.gameObject, player_data.commonData.position_id);
								
								GameCommonManager.SetRareStarImage(this.eIconRarity.gameObject, player_data.commonData.rarity_id);
								// The specialty icon's visibility comes from SetRarityShortImage's
								// result. clear never re-activates it, so this line and the branch
								// below set its state on every Init.
								this.eIconSpeciality.gameObject.SetActive(GameCommonManager.SetRarityShortImage(this.eIconSpeciality.gameObject, player_data.commonData.other_pc_footballers_specialty_id));
								
								this.eTextLevelTitle.text = TextDataManager.Change("MSG_GACHAHISTORY_T_09");
								
								// Here the level is read from the stored player_data.level.
								this.eTextLevel.text = string.Format(TextDataManager.Change("MSG_GACHAHISTORY_T_18"), player_data.level);
						} else {
								// Unknown player: nationality, position, rarity and specialty
								// icons are hidden, and the name, level title and level all show
								// the MSG_PLAYERSTATUS_T_QUESTION_01 placeholder.
								this.eIconNationality.gameObject.SetActive(false);
								
								this.eTextName.text = TextDataManager.Change("MSG_PLAYERSTATUS_T_QUESTION_01");
								
								this.eIconPosition.gameObject.SetActive(false);
								
								this.eIconRarity.gameObject.SetActive(false);
								this.eIconSpeciality.gameObject.SetActive(false);
								
								this.eTextLevelTitle.text = TextDataManager.Change("MSG_PLAYERSTATUS_T_QUESTION_01");
								
								this.eTextLevel.text = TextDataManager.Change("MSG_PLAYERSTATUS_T_QUESTION_01");
						}

						if (history != null) {
								// ScoutHistories.SetCostInfo fills the cost slots in both
								// branches. The else branch passes it a null history.
								ScoutHistories.SetCostInfo(ref this.eObjectCost, ref this.eTextCostName, ref this.eTextCostNum, ref history);
								// DateTime.Parse reads created and throws FormatException for text
								// it cannot read. The result is converted to the local time zone
								// and printed with the pattern from GetYMDHMS.
								DateTime localTime = LocalTimeZone.ConvertToLocalTime(DateTime.Parse(history.created));
								this.eTextAt.text = string.Format(TextDataManager.Change("MSG_GACHAHISTORY_T_08"), localTime.ToString(GameCommonManager.GetYMDHMS()));
						} else {
								ScoutHistories.SetCostInfo(ref this.eObjectCost, ref this.eTextCostName, ref this.eTextCostNum, ref history);
								this.eTextAt.text = TextDataManager.Change("MSG_PLAYERSTATUS_T_QUESTION_01");
						}

						if (schedule != null) {
								// A missing schedule gets the placeholder instead of the scout
								// name.
								this.eTextScoutName.text = string.Format(TextDataManager.Change("MSG_GACHAHISTORY_T_10"), schedule.name);
						} else {
								this.eTextScoutName.text = TextDataManager.Change("MSG_PLAYERSTATUS_T_QUESTION_01");
						}
				}

				// ================================================================================================================================
				// クリア
				// ================================================================================================================================
				private void clear ()
				{
						if (this.eTextAt != null) {
								this.eTextAt.text = string.Empty;
						}

						if (this.eIconNationality != null) {
								this.eIconNationality.texture = null;
								this.eIconNationality.gameObject.SetActive(true);
						}
						
						if (this.eIconPosition != null) {
								this.eIconPosition.texture = null;
								this.eIconPosition.gameObject.SetActive(true);
						}
						
						if (this.eTextName != null) {
								this.eTextName.text = string.Empty;
						}
						
						if (this.eIconRarity != null) {
								this.eIconRarity.texture = null;
								this.eIconRarity.gameObject.SetActive(true);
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
						
						if (this.eTextScoutName != null) {
								this.eTextScoutName.text = string.Empty;
						}

						// Cost names and numbers are blanked slot by slot, skipping null slots.
						// The eObjectCost objects themselves are left as they are.
						if (this.eTextCostName != null) {
								for (int cost = 0; cost < this.eTextCostName.Length; ++cost) {
										if (this.eTextCostName[cost] != null) {
												this.eTextCostName[cost].text = string.Empty;
										}
								}
						}
						
						if (this.eTextCostNum != null) {
								for (int cost = 0; cost < this.eTextCostNum.Length; ++cost) {
										if (this.eTextCostNum[cost] != null) {
												this.eTextCostNum[cost].text = string.Empty;
										}
								}
						}
				}

		}

}	// namespace Scout
