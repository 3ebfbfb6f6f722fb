/*
 * Renders one entry of the scout history list for an item draw: time, scout name, costs, the item
 * icon and an item line with its count. Init covers the four combinations of present or missing
 * history and item data, using the placeholder key wherever a value is unknown. clear resets the
 * texts and re-shows the icon so rows can be reused.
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
		// 履歴アイテム
		// ================================================================================================================================
		public class HistoryItem : ScoutBase {

				//! テキスト 日時
				public Text eTextAt;

				//! アイコン アイテム
				public RawImage eIconItem;

				//! テキスト アイテム
				public Text eTextItem;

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
				public void Init (ref GachaHistory history, ref GachaSchedulesData schedule, ref ItemData item_data)
				{
						// clear re-activates the icon GameObject that the unknown-item branches
						// below switch off.
						this.clear();

						if (history != null) {
								if (item_data != null) {
										// Known history and item: the count comes from
										// history.cnt. For example, a record with cnt 10 fills the
										// format with the item name and 10.
										this.eTextItem.text = string.Format(TextDataManager.Change("MSG_COMMON_T_ITEMNAME_NUM"), item_data.name, history.cnt);
										this.eIconItem.texture = item_data.LoadIcon();
										this.eIconItem.enabled = (this.eIconItem.texture != null);
								} else {
										// Unknown item: a separate format key gets the placeholder
										// in place of the name, plus the real count. The icon's
										// GameObject is hidden, not just disabled.
										this.eTextItem.text = string.Format(TextDataManager.Change("MSG_GACHAHISTORY_T_15_02"), TextDataManager.Change("MSG_PLAYERSTATUS_T_QUESTION_01"), history.cnt);
										this.eIconItem.gameObject.SetActive(false);
								}

								ScoutHistories.SetCostInfo(ref this.eObjectCost, ref this.eTextCostName, ref this.eTextCostNum, ref history);
								DateTime localTime = LocalTimeZone.ConvertToLocalTime(DateTime.Parse(history.created));
								this.eTextAt.text = string.Format(TextDataManager.Change("MSG_GACHAHISTORY_T_08"), localTime.ToString(GameCommonManager.GetYMDHMS()));
						} else {
								if (item_data != null) {
										// Without history the count is unknown, so the placeholder
										// fills the count slot while the item's name and icon
										// still show.
										this.eTextItem.text = string.Format(TextDataManager.Change("MSG_COMMON_T_ITEMNAME_NUM"), item_data.name, TextDataManager.Change("MSG_PLAYERSTATUS_T_QUESTION_01"));
										this.eIconItem.texture = item_data.LoadIcon();
										this.eIconItem.enabled = (this.eIconItem.texture != null);
								} else {
										// Neither is known, so both slots of the format take the
										// placeholder and the icon is hidden.
										this.eTextItem.text = string.Format(TextDataManager.Change("MSG_GACHAHISTORY_T_15_02"), TextDataManager.Change("MSG_PLAYERSTATUS_T_QUESTION_01"), TextDataManager.Change("MSG_PLAYERSTATUS_T_QUESTION_01"));
										this.eIconItem.gameObject.SetActive(false);
								}

								// SetCostInfo receives a null history here.
								ScoutHistories.SetCostInfo(ref this.eObjectCost, ref this.eTextCostName, ref this.eTextCostNum, ref history);

								// Without history no timestamp can be derived, so the placeholder
								// is shown.
								this.eTextAt.text = TextDataManager.Change("MSG_PLAYERSTATUS_T_QUESTION_01");
						}

						if (schedule != null) {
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

						if (this.eIconItem != null) {
								this.eIconItem.texture = null;
								this.eIconItem.gameObject.SetActive(true);
						}
						
						if (this.eTextItem != null) {
								this.eTextItem.text = string.Empty;
						}

						if (this.eTextScoutName != null) {
								this.eTextScoutName.text = string.Empty;
						}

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
