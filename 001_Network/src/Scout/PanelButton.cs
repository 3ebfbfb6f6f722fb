/*
 * Drives one scout panel in a horizontally scrolling list. It forwards scout, detail and history
 * clicks to ScoutTop using its index, can be locked and unlocked, and plays IN and OUT effect
 * triggers as it becomes or stops being the panel nearest the scroll offset. The nearest-panel
 * choice lives in static fields shared by every PanelButton. Each Update offers the instance as a
 * candidate if it is closer, the first LateUpdate in a frame promotes the candidate if it beats
 * the current panel, and each panel fires its own trigger when its index matches. Init resets that
 * shared state and caches the RectTransforms the comparison needs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

// ================================================================================================================================
// Namespace
// ================================================================================================================================

namespace Scout {
		// ================================================================================================================================
		// パネルボタン
		// ================================================================================================================================
		public class PanelButton : ScoutBase {

				//! スカウトシーン
				public ScoutScene eScoutScene;

				//! イメージ ベース
				public Image eBaseImage;

				//! ボタン ロック
				public LockButton eLockButton;

				//! イメージ テーマ
				public RawImage eThemeImage;

				//! イメージ テーマのロック
				public LockRawImage eLockThemeImage;

				//! テキスト スカウトタイトル
				public Text eTextScoutTitle;

				//! イメージ ロック
				public Image eLockImage;

				//! イメージ エフェクト
				public Image eEffectImage;

				//! エフェクトのアニメ
				public Animator eEffectAnimator = null;

				//! 自分のRectTransform
				public RectTransform eRectTransform;

				//! タップ促進アイコン
				public GameObject eTapIcon;

				//! ボタン　ロックのに入れる退避用
				private bool m_lockedButton = false;

				//! イメージ ロックの退避用
				private bool m_lockedTheme = false;

				//! 位置判定に使うRectTransform
				private RectTransform m_rectTransform;

				//! スクロールの中身のRectTransform
				private RectTransform m_scrollRectTransform;

				//! アニメのインデックス
				[NonSerialized]
				public int	m_Index = -1;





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
				public virtual void Init ()
				{
						// These statics are shared, so any panel's Init restarts the nearest-panel
						// choice for all panels.
						s_currentIndex = INDEX_NOTHING;
						s_candidateIndex = INDEX_NOTHING;
						s_fomerIndex = INDEX_NOTHING;
						s_currentRectTransform = null;
						s_candidateRectTransform = null;
						if (this.eEffectAnimator != null) {
								this.eEffectAnimator.SetTrigger("IDLE");
						}
						// Both caches are filled only when empty. clear nulls them, so running
						// clear after Init would leave them null.
						if (m_rectTransform == null && this.eRectTransform != null) {
								m_rectTransform = this.eRectTransform;
						}
						if (m_scrollRectTransform == null) {
								// eScoutScene must be assigned here. The scroll content is taken
								// from ScoutTop's ScrollRect only when ScoutTop, the ScrollRect
								// and its content all exist.
								ScoutTop scoutTop = this.eScoutScene.GetScoutTop();
								if (scoutTop != null 
								&&	scoutTop.eScrollRect != null 
								&&	scoutTop.eScrollRect.content != null) {
										m_scrollRectTransform = scoutTop.eScrollRect.content;
								}
						}

						if(this.eTapIcon != null){
							this.eTapIcon.SetActive(false);
						}
				}

				// ================================================================================================================================
				// Update
				// ================================================================================================================================
				private void Update ()
				{
						// The first Update after LateUpdate has cleared the candidate puts this
						// panel forward unconditionally. Later Updates replace it only if they are
						// strictly closer.
						if (s_candidateRectTransform == null) {
								s_candidateIndex = this.m_Index;
								s_candidateRectTransform = this.m_rectTransform;
						} else {
								if (this.m_scrollRectTransform != null) {
										// Distance to the scroll offset, for example: a panel at x
										// 300 with content at x -300 scores |-300 - (-300)| = 0,
										// while a panel at x 600 scores 300 and loses.
										if (Math.Abs(-this.m_rectTransform.localPosition.x - this.m_scrollRectTransform.localPosition.x)
										<	Math.Abs(-s_candidateRectTransform.localPosition.x - this.m_scrollRectTransform.localPosition.x)) {
												s_candidateIndex = this.m_Index;
												s_candidateRectTransform = this.m_rectTransform;
										}  
								}    
						}  
				}

				// ================================================================================================================================
				// LateUpdate
				// ================================================================================================================================
				protected virtual void LateUpdate ()
				{
						// Only the first LateUpdate in a frame sees a candidate, because it clears
						// the candidate afterwards. Later panels in that frame go straight to the
						// trigger checks.
						if (s_candidateRectTransform != null) {
								if (s_currentIndex != s_candidateIndex && this.m_scrollRectTransform != null) {
										// A switch happens when there is no current panel yet or
										// the candidate is strictly closer, so ties keep the
										// current panel.
										if (s_currentRectTransform == null
										||	Math.Abs(-s_candidateRectTransform.localPosition.x - this.m_scrollRectTransform.localPosition.x)
										<	Math.Abs(-s_currentRectTransform.localPosition.x - this.m_scrollRectTransform.localPosition.x))
										{
												s_fomerIndex = s_currentIndex;
												s_currentIndex = s_candidateIndex;
												s_currentRectTransform = s_candidateRectTransform;
												// The old index goes to s_fomerIndex and
												// s_requestCurrent is raised. The panels whose
												// m_Index matches then fire OUT and IN in their own
												// LateUpdate.
												s_requestCurrent = true;
										}    
								}    
								s_candidateIndex = INDEX_NOTHING;
								s_candidateRectTransform = null;
						}    

						if (s_fomerIndex != INDEX_NOTHING) {
								// Each flag is consumed by the matching panel, so OUT and IN fire
								// at most once per switch. Any panel whose index can match needs
								// eEffectAnimator assigned.
								if (s_fomerIndex == this.m_Index) {
										this.eEffectAnimator.SetTrigger("OUT");
										s_fomerIndex = INDEX_NOTHING;
								}
						}    
						if (s_requestCurrent) {
								if (s_currentIndex == this.m_Index) {
										this.eEffectAnimator.SetTrigger("IN");
										s_requestCurrent = false;
								}
						}   
				}

				// ================================================================================================================================
				// ロックする
				// ================================================================================================================================
				public virtual void Lock (bool enabled = false)
				{
						// Only the default call with false locks; Lock(true) changes nothing. The
						// prior mLocked values are saved for Unlock, so a second Lock before
						// Unlock saves true, and Unlock then leaves the controls locked.
						if (enabled == false) {
								if (this.eLockButton != null) {
										m_lockedButton = this.eLockButton.mLocked;
										this.eLockButton.mLocked = true;
								}
				
								if (this.eLockThemeImage != null) {
										m_lockedTheme = this.eLockThemeImage.mLocked;
										this.eLockThemeImage.mLocked = true;
								}
				
								if (this.eLockImage != null) {
										this.eLockImage.gameObject.SetActive(true);
								}
						}
				}

				// ================================================================================================================================
				// ロックを解除する
				// ================================================================================================================================
				public virtual void Unlock ()
				{
						if (this.eLockButton != null) {
								// Unlock restores the values saved by Lock instead of forcing
								// false, so controls that were already locked stay locked.
								this.eLockButton.mLocked = m_lockedButton;
						}
			
						if (this.eLockThemeImage != null) {
								this.eLockThemeImage.mLocked = m_lockedTheme;
						}
			
						if (this.eLockImage != null) {
								this.eLockImage.gameObject.SetActive(false);
						}
				}

				// ================================================================================================================================
				// タップ促進アイコンをアクティブにする
				// ================================================================================================================================
				public virtual void SetActiveTapIcon (bool flag){
					if(this.eTapIcon != null)
					{
						this.eTapIcon.SetActive(flag);
					}
				}

				// ================================================================================================================================
				// スカウトをクリック
				// ================================================================================================================================
				public virtual void ClickScoutButton ()
				{
						ScoutTop scoutTop = this.eScoutScene.GetScoutTop();
						if (scoutTop != null) {
								// m_Index tells ScoutTop which scout this panel stands for.
								scoutTop.ClickScoutButton(this.m_Index);
						}
						scoutTop = null;
				}

				// ================================================================================================================================
				// 詳細をクリック
				// ================================================================================================================================
				public virtual void ClickDetailButton ()
				{
						ScoutTop scoutTop = this.eScoutScene.GetScoutTop();
						if (scoutTop != null) {
								scoutTop.ClickDetailButton(this.m_Index);
						}
						scoutTop = null;
				}

				// ================================================================================================================================
				// 履歴をクリック
				// ================================================================================================================================
				public virtual void ClickHistoriesButton ()
				{
						ScoutTop scoutTop = this.eScoutScene.GetScoutTop();
						if (scoutTop != null) {
								scoutTop.ClickHistoriesButton();
						}
						scoutTop = null;
				}

				// ================================================================================================================================
				// クリア
				// ================================================================================================================================
				protected virtual void clear ()
				{
						if (this.eThemeImage != null) {
								this.eThemeImage.texture = null;
						}
			
						if (this.eTextScoutTitle != null) {
								this.eTextScoutTitle.text = string.Empty;
						}

						// Init refills these caches only when they are null, so clearing them here
						// lets the next Init fetch them again.
						m_rectTransform = null;
						m_scrollRectTransform = null;
				}



				//! ACTIVEのデフォルトのANIME名
				protected static string	ANIME_IDLE;

				//! ACTIVEのANIME名
				protected static string	ANIME_IN;

				//! INACTIVEのANIME名
				protected static string	ANIME_OUT;



				//! 現在を示すインデックス
				private static int				s_currentIndex	= INDEX_NOTHING;

				//! 候補を示すインデックス
				private static int				s_candidateIndex = INDEX_NOTHING;

				//! 前のインデックス
				private static int				s_fomerIndex = INDEX_NOTHING;

				//! 現在であることをリクエスト
				private static bool				s_requestCurrent = false;

				//! 現在のRectTransform
				private static RectTransform	s_currentRectTransform = null;

				//! 候補のRectTransform
				private static RectTransform	s_candidateRectTransform = null;

				//! 何も無いことを示す
				public static readonly int		INDEX_NOTHING = -2;

				//! 履歴であることを示す
				public static readonly int		INDEX_HISTORIES = -1;

				//! スカウトであることを示す
				public static readonly int		INDEX_SCOUT = 0;
	
		}

}	// namespace Scout
