/*
 * Displays one possible scout reward as an item icon and a name line that shows either a fixed
 * count or a min–max range. Init fills the row from item data. Hiding the row through SetActive
 * wipes the icon and text, so a reused row never shows a previous entry.
 */
using UnityEngine;
using UnityEngine.UI;

// ================================================================================================================================
// Namespace
// ================================================================================================================================
namespace Scout {

		// ================================================================================================================================
		// 候補のアイテム
		// ================================================================================================================================
		public class CandidateItem : ScoutBase {

				//! アイテム
				public RawImage eIconItem;

				//! テキスト 名前
				public Text eTextName;





				// ================================================================================================================================
				// アクティブ状態を設定
				// ================================================================================================================================
				public override void SetActive (bool active) 
				{
						base.SetActive(active);
						// Only hiding clears; showing the row keeps whatever Init last wrote.
						if (active == false) {
								this.clear();
						}
				}

				// ================================================================================================================================
				// 初期化
				// ================================================================================================================================
				public void Init (ref ItemData item_data, int count_min, int count_max)
				{
						// Clearing first means a null item_data leaves an empty row instead of the
						// previous item's name and icon.
						this.clear();

						if (item_data != null) {
								//are we dealing with a range or just a single outcome?
								if(count_min != count_max) {
										// Range case: with count_min 1 and count_max 3 the range
										// format receives the name, "1" and "3". When both are 2,
										// the single-count format below receives the name and "2".
										eTextName.text = string.Format(TextDataManager.Change("MSG_GACHADETAIL_T_ITEMNUM_RANDOM"), item_data.name, count_min.ToString(), count_max.ToString());
								} else {
										eTextName.text = string.Format(TextDataManager.Change("MSG_COMMON_T_ITEMNAME_NUM"), item_data.name, count_min.ToString());
								}

								eIconItem.texture = item_data.LoadIcon();
								// The icon component is enabled only when LoadIcon returned a
								// texture, so a missing icon shows nothing instead of an empty
								// image.
								this.eIconItem.enabled = (this.eIconItem.texture != null);
						}
				}

				// ================================================================================================================================
				// クリア
				// ================================================================================================================================
				private void clear()
				{
						if (this.eIconItem != null) {
								this.eIconItem.texture = null;
						}

						if (this.eTextName != null) {
								this.eTextName.text = string.Empty;
						}
				}

		}

}	// namespace Scout
