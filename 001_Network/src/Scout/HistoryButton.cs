/*
 * Sets up the panel that opens scout history. It reuses PanelButton's lock, effect and
 * nearest-panel behaviour with the fixed history index and adds an explanation text. Init returns
 * the panel's width, or 0 when no theme texture is given.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

// ================================================================================================================================
// Namespace
// ================================================================================================================================

namespace Scout {
		// ================================================================================================================================
		// 履歴ボタン
		// ================================================================================================================================
		public class HistoryButton : PanelButton {

				//! テキスト 説明
				public Text eTextExplanation;





				// ================================================================================================================================
				// 初期化
				// ================================================================================================================================
				public float Init (ref Texture texture)
				{
						// clear must come before base.Init. The base clear nulls the cached
						// RectTransforms, and base.Init refills them only when they are null, so
						// the reverse order would leave them null.
						this.clear();
					
						base.Init();

						float width = 0.0f;
						// INDEX_HISTORIES is set after base.Init. It is the value this panel
						// reports in the shared nearest-panel state and in its click forwarding.
						this.m_Index = PanelButton.INDEX_HISTORIES;
						if (texture != null) {
								if (this.eThemeImage != null) {
										this.eThemeImage.texture = texture;
								}
								if (this.eRectTransform != null) {
										// Width is reported only when a texture was supplied. With
										// a null texture the method returns 0.0 even if the
										// RectTransform has a size.
										width = this.eRectTransform.sizeDelta.x;
								}
						}
			
						if (this.eTextScoutTitle != null) {
								this.eTextScoutTitle.text = TextDataManager.Change("MSG_GACHAMENU_T_BADGE08");
						}
                    
						if (this.eTextExplanation != null) {
								this.eTextExplanation.text = TextDataManager.Change("MSG_GACHAHISTORY_T_INFO");
						}

						return	width;
				}

				// ================================================================================================================================
				// クリア
				// ================================================================================================================================
				protected override void clear ()
				{
						base.clear();

						if (this.eTextExplanation != null) {
								this.eTextExplanation.text = string.Empty;
						}
				}
	
		}

}	// namespace Scout
