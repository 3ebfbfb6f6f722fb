/*
 * Shows one item from a scout result list with its icon, a name-and-count line and an optional
 * payout line. Init fills the widgets from ItemData and stores the result index that
 * ClickReleaseButton forwards to ScoutScene. SetActive(false) blanks the texts and icon so a
 * reused row starts empty.
 */
using Scout;

using UnityEngine;
using UnityEngine.UI;

// ================================================================================================================================
// Namespace
// ================================================================================================================================
namespace Scout {
		// ================================================================================================================================
		// 11listアイテム結果
		// ================================================================================================================================
		public class ElevenItem : ScoutBase {

				//! スカウトシーン
				public ScoutScene eScoutScene;

				//! アイテム
				public RawImage eIconItem;

				//! テキスト 名前
				public Text eTextName;

				//! テキスト 支払い結果
				public Text eTextPayee;

				//! ボタン リリース
				public Button eButtonRelease;

				//! テキスト リリース
				public Text eTextRelease;

				//! 結果のインデックス
				private int	m_result_index = 0;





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
				public void Init (ref ItemData item_data, int count, int gacha_result, bool release, int index)
				{
						this.clear();

						if (item_data != null) {
								// The count is printed as given. For example, count 5 fills the
								// name-and-number format with the item name and "5".
								this.eTextName.text = string.Format(TextDataManager.Change("MSG_COMMON_T_ITEMNAME_NUM"), item_data.name, count.ToString());
								this.eIconItem.texture = item_data.LoadIcon();
								// The icon component is enabled only when LoadIcon produced a
								// texture, so an item without an icon shows no empty image.
								this.eIconItem.enabled = (this.eIconItem.texture != null);

								// The payout line appears only when release is true, but its text
								// is set regardless.
								this.eTextPayee.gameObject.SetActive(release);
								this.eTextPayee.text = ScoutScene.GetPayeeText(gacha_result);

								// The release button here is hidden whatever release says. Only
								// its label is prepared, from the sale key.
								this.eButtonRelease.gameObject.SetActive(false);
								this.eTextRelease.text = TextDataManager.Change("MSG_COMMON_B_SALE");
						}

						// The index is stored even when item_data is null, so the release click
						// still reports this row's index.
						this.m_result_index = index;
				}




				// ================================================================================================================================
				// リリースボタンをクリック
				// ================================================================================================================================
				public void ClickReleaseButton ()
				{
						if (this.eScoutScene != null) {
								// Forwards the stored index; nothing happens when no scene is
								// assigned.
								this.eScoutScene.ClickReleaseButton(this.m_result_index);
						}
				}

				// ================================================================================================================================
				// クリア
				// ================================================================================================================================
				private void clear ()
				{
						if (this.eIconItem != null) {
								this.eIconItem.texture = null;
						}
						
						if (this.eTextName != null) {
								this.eTextName.text = string.Empty;
						}
						
						if (this.eTextPayee != null) {
								this.eTextPayee.text = string.Empty;
						}
						
						if (this.eTextRelease != null) {
								this.eTextRelease.text = string.Empty;
						}
				}

		}

}	// namespace Scout
