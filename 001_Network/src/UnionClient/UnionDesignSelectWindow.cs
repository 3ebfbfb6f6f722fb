/*
 * Runs a Unity window where the player picks an emblem or a uniform part from the guild item
 * stacks held by UnionMessenger. Init clears the old panels and filters the stacks by mode. For
 * each kept item, Add creates a panel and the item's data is appended to m_itemList, so a panel's
 * index matches its entry there. scrollSet then positions the strip, and Update shows the left and
 * right arrows from that layout. Two indices are tracked: m_selecting is the highlighted panel,
 * and m_selected is the committed one, which changes only on Init or a confirmed OK. The caller
 * polls IsEnd and IsCancel, then reads the chosen index or item id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnionClient
{
	/// <summary>
	/// デザイン部品を選択するウィンドウ
	/// </summary>
	public class UnionDesignSelectWindow : MonoBehaviour
	{
		/// <summary>
		/// 部品の種類
		/// </summary>
		public enum MODE
		{
			EMBLEM = 0,			// エムブレム
			UNIFORM_SHIRT,		// ユニフォーム着
			UNIFORM_PANTS,		// ユニフォーム下
			UNIFORM_SOCKS,		// ユニフォーム靴下
			/// <summary>
			/// Count of modes; no case in Init's switch handles it.
			/// </summary>
			NUM
		}

		[SerializeField] public RawImage eItemImage;		// 中央の画像表示部分
		[SerializeField] public RawImage ePlayerImage;
		[SerializeField] public Image eWindowArea;		// ウィンドウ部分
		[SerializeField] public Button eBtnOk;
		[SerializeField] public Button eBtnReset;
		[SerializeField] public Image eArrowL;
		[SerializeField] public Image eArrowR;
		[SerializeField] public ScrollRect eScrollRect;
		[SerializeField] public GridLayoutGroup eLayout;
		[SerializeField] public GameObject eItemObject;
		[SerializeField] public Text eTitleText;
		[SerializeField] public Text eInfoText;
		[SerializeField] public Text ePreviewText;
		[SerializeField] public Text eBtnOkText;
		[SerializeField] public Text eBtnResetText;

		MODE m_mode;						// 部品の種類
		/// <summary>
		/// Panel components in creation order; a panel's position here is the index passed to it by
		/// Add.
		/// </summary>
		List<UnionDesignSelectPanel> m_freeItem;		// フリーの部品
		List<GuildItemsData> m_itemList = null;		// 部品リスト管理
		int m_parts;						// 部位の種類
		int m_player;						// プレイヤーの種類
		/// <summary>
		/// Index into m_itemList and m_freeItem; -1 means nothing is highlighted.
		/// </summary>
		int m_selecting = -1;				// 選択している番号
		/// <summary>
		/// Committed index: Reset and Close return the highlight to it, and OK copies m_selecting
		/// into it.
		/// </summary>
		int m_selected = -1;				// データベースを更新する番号
		RectTransform m_rectScrollrect = null;
		RectTransform m_rectLayout = null;
		/// <summary>
		/// m_end and m_cancle are cleared on every enable; only OK (with Yes) or Close sets m_end.
		/// </summary>
		bool m_end;
		bool m_cancle;
		string m_confirm_text;
		

		/// <summary>
		/// アプリケーションの終了
		/// </summary>
		private void OnApplicationQuit()
		{
			Destroy(this);
		}

		/// <summary>
		/// エネーブル
		/// </summary>
		private void OnEnable()
		{
			// 翻訳
			localize();
			m_end = false;
			m_cancle = false;
		}

		/// <summary>
		/// 更新
		/// </summary>
		private void Update()
		{
			// The platform back button is routed to OnClickClose while this window is registered.
			BackButtonManager.Instance.BackButtonProc(gameObject, OnClickClose);

			if (m_rectScrollrect != null && m_rectLayout != null)
			{
				// scrollSet gives the layout a centre anchor and a left pivot, so localPosition.x
				// is its left edge measured from the viewport centre. For a 600-wide viewport, x =
				// -400 gives -400 + 300 = -100 < 0, so panels are hidden on the left and the left
				// arrow shows.
				if ((m_rectLayout.localPosition.x + (m_rectScrollrect.sizeDelta.x / 2)) < 0)
				{
					eArrowL.gameObject.SetActive(true);
				}
				else
				{
					eArrowL.gameObject.SetActive(false);
				}
				// This is the same as x + layoutWidth > viewportWidth/2, meaning the right edge
				// sticks out past the viewport. For a 600-wide viewport and 540-wide content at x
				// = -400, 300 - 540 = -240 > -400, so the right arrow is hidden.
				if (((m_rectScrollrect.sizeDelta.x / 2) - m_rectLayout.sizeDelta.x) < m_rectLayout.localPosition.x)
				{
					eArrowR.gameObject.SetActive(true);
				}
				else
				{
					eArrowR.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// クリアー
		/// </summary>
		public void Clear()
		{
			if (m_freeItem != null)
			{
				for (int i = 0; i < m_freeItem.Count; i++)
				{
					Destroy(m_freeItem[i].gameObject);
				}
				// Nulling the list makes Init build a fresh one; Init(int) and Select do nothing
				// to panels while it is null.
				m_freeItem = null;
			}
		}

		/// <summary>
		/// ウィンドウを開く
		/// </summary>
		public void Open()
		{
			// Registers with the back button manager before showing, so Update's back handling
			// finds this object.
			BackButtonManager.Instance.AddList(gameObject, false);
			gameObject.SetActive(true);
		}

		/// <summary>
		/// ウィンドウを閉じる
		/// </summary>
		public void Close()
		{
			BackButtonManager.Instance.DeleteList(gameObject);
			gameObject.SetActive(false);
		}

		/// <summary>
		/// OKボタン
		/// </summary>
		public void OnClickOK()
		{
			// The choice is committed only when the dialog returns Yes; No or close leaves m_end
			// false, and the window stays open.
			Sound.PlayDecideSE();

			// 確認メッセージ
			DialogManager.mInstance.CallAppliDialogBase(m_confirm_text, BaseDialog.ButtonType.YesNoClose, delegate(Dialog dialog, int _result)
			{
			// 閉じる
			if (_result == (int)Dialog.SELECT_BUTTON.YES)
			{
					m_end = true;
					m_cancle = false;
					m_selected = m_selecting;
				}
			}, true);
		}

		/// <summary>
		/// リセットボタン
		/// </summary>
		public void OnClickReset()
		{
			Sound.PlayDecideSE();
			// Moves the highlight back to the committed index without ending the window.
			Select(m_selected);
		}

		/// <summary>
		/// 閉じるボタン
		/// </summary>
		public void OnClickClose()
		{
			Sound.PlayCancelSE();
			// Restores the committed highlight first, so a cancelled browse leaves the panels and
			// image as they were.
			Select(m_selected);
			m_end = true;
			m_cancle = true;
		}

		/// <summary>
		/// 更新終了かどうか
		/// </summary>
		public bool IsEnd()
		{
			return m_end;
		}

		/// <summary>
		/// キャンセルかどうか
		/// </summary>
		public bool IsCancel()
		{
			// Cancel is only reported once the window has ended.
			return m_end && m_cancle;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init(string title_text, string info_text, string confirm_text, MODE mode, int player = 0, int id = -1)
		{
			// クリアー
			Clear();
			// These are reassigned by scrollSet at the end of this method.
			m_rectScrollrect = null;
			m_rectLayout = null;
			m_itemList = null;

			eTitleText.text = TextDataManager.Change(title_text);
			eInfoText.text = TextDataManager.Change(info_text);
			eInfoText.gameObject.SetActive(true);
			ePreviewText.gameObject.SetActive(false);
			eItemImage.gameObject.SetActive(false);
			ePlayerImage.gameObject.SetActive(false);
			eWindowArea.gameObject.SetActive(true);
			eBtnOk.gameObject.SetActive(true);
			eBtnReset.gameObject.SetActive(true);
			eArrowL.gameObject.SetActive(false);
			eArrowR.gameObject.SetActive(false);
			m_confirm_text = TextDataManager.Change(confirm_text);

			m_mode = mode;
			// id is a position in the filtered list, not an item id; both indices start on it.
			m_selecting = id;
			m_selected = id;
			m_parts = 0;
			m_player = player;

			// 共通の入手済のみの部品を取得する
			switch (m_mode)
			{
			case MODE.EMBLEM:
				// The part number equals the mode's enum value, and uniform modes compare it with
				// avatar_part_type.
				m_parts = 0;
				break;
			case MODE.UNIFORM_SHIRT:
				m_parts = 1;
				break;
			case MODE.UNIFORM_PANTS:
				m_parts = 2;
				break;
			case MODE.UNIFORM_SOCKS:
				m_parts = 3;
				break;
			}

			if (m_freeItem == null)
			{
				m_freeItem = new List<UnionDesignSelectPanel>();
			}
			m_itemList = new List<GuildItemsData>();
			// Without a messenger or stacks, the list stays empty and no panels are made.
			if (UnionMessenger.IsInstance && UnionMessenger.Instance.mGuildItemStacks != null && m_itemList != null)
			{
				for (int i = 0; i < UnionMessenger.Instance.mGuildItemStacks.Count; i++)
				{
					GuildItemsData item = GuildItemsDataManager.Get(UnionMessenger.Instance.mGuildItemStacks[i].guild_item_id);

					switch (m_mode)
					{
					case MODE.EMBLEM:
						// ここでは何もしない
						break;
					case MODE.UNIFORM_SHIRT:
						// 自分の性別とあっているものだけ
						if (item.avatar_part_type != m_parts || item.avatar_player_type != m_player)
						{
							continue;
						}
						break;
					case MODE.UNIFORM_PANTS:
						// 自分の性別とあっているものだけ
						if (item.avatar_part_type != m_parts || item.avatar_player_type != m_player)
						{
							continue;
						}
						break;
					case MODE.UNIFORM_SOCKS:
						// 自分の性別とあっているものだけ
						if (item.avatar_part_type != m_parts || item.avatar_player_type != m_player)
						{
							continue;
						}
						break;
					}
					// Add runs before m_itemList grows, so m_itemList.Count is the index this
					// panel takes. With id = 2, only the third kept item is created as selected.
					Add(UnionMessenger.Instance.mGuildItemStacks[i].guild_item_id, (id == m_itemList.Count) ? true : false);
					m_itemList.Add(GuildItemsDataManager.Get(UnionMessenger.Instance.mGuildItemStacks[i].guild_item_id));
				}
			}

			// 選択している番号の画像表示
			if (m_itemList != null && id != -1 && m_itemList.Count > id)
			{
				GuildItemsData item = GuildItemsDataManager.Get(m_itemList[id].id);
				if(item!=null)
				eItemImage.texture = item.LoadImage();
			}

			// スクロールの設定
			scrollSet();

			// Emblem mode shows the item image; uniform modes show the player image and preview
			// text instead.
			eItemImage.gameObject.SetActive((m_mode == MODE.EMBLEM) ? true : false);
			ePlayerImage.gameObject.SetActive((m_mode == MODE.EMBLEM) ? false : true);
			ePreviewText.gameObject.SetActive((m_mode == MODE.EMBLEM) ? false : true);
		}

		/// <summary>
		/// リストを作らないで基本設定のみ
		/// </summary>
		public void Init(int id)
		{
			// Reuses the panels already built, resetting only the two indices, highlights and
			// scroll position.
			m_selecting = id;
			m_selected = id;

			if (m_freeItem != null)
			{
				for (int i = 0; i < m_freeItem.Count; i++)
				{
					// Each panel gets two flags: whether it is highlighted and whether it is the
					// committed choice.
					m_freeItem[i].Select((m_selecting == i) ? true : false, (m_selected == i) ? true : false);
				}
			}

			// スクロールの設定
			scrollSet();
		}

		/// <summary>
		/// 部品を追加
		/// </summary>
		public void Add(int item_id, bool selected = false)
		{
			// The template is cloned and placed under the grid, which sets the panel's on-screen
			// position.
			GameObject item = Instantiate(eItemObject);
			if (item != null)
			{
				item.transform.SetParent(eLayout.transform);

				RectTransform re = item.GetComponent<RectTransform>();
				if (re != null)
				{
					// Scale and z are reset because SetParent keeps the world transform, which can
					// leave local values off.
					re.localScale = Vector3.one;
					re.localPosition = new Vector3(re.localPosition.x, re.localPosition.y, 0);
				}

				item.gameObject.SetActive(true);
				UnionDesignSelectPanel cs = item.GetComponent<UnionDesignSelectPanel>();
				if (cs != null)
				{
					// The index is the list count taken before the panel is appended.
					cs.Init(this, m_freeItem.Count, item_id, selected);
					m_freeItem.Add(cs);
				}
			}
		}

		/// <summary>
		/// 選択する
		/// </summary>
		public void Select(int index = -1)
		{
			// With index -1 every highlight is cleared and the image is left unchanged.
			if (m_freeItem != null)
			{
				m_selecting = index;
				for (int i = 0; i < m_freeItem.Count; i++)
				{
					m_freeItem[i].Select((m_selecting == i) ? true : false, (m_selected == i) ? true : false);
				}

				// 選択している番号の画像表示
				if (m_itemList != null && index != -1 && m_itemList.Count > index)
				{
					GuildItemsData item = GuildItemsDataManager.Get(m_itemList[index].id);
					if (item != null)
						eItemImage.texture = item.LoadImage();
				}
			}
		}

		/// <summary>
		/// 選択する (IDで指定)
		/// </summary>
		public void SelectId(int id = -1)
		{
			// A linear search on item id; an unknown id becomes -1 and clears the highlight.
			int index = -1;
			if (m_itemList != null)
			{
				for(int i = 0 ; i < m_itemList.Count ; i++)
				{
					if( id == m_itemList[i].id )
					{
						index = i;
						break;
					}
				}
			}
			Select(index);
		}

		/// <summary>
		/// 選んでいる番号を取得
		/// </summary>
		public int GetSelect()
		{
			return m_selecting;
		}

		/// <summary>
		/// 選んでいるIDを取得
		/// </summary>
		public int GetSelectId()
		{
			// Returns 0 when nothing valid is highlighted.
			if (m_selecting >= 0 && m_selecting < m_itemList.Count)
			{
				return m_itemList[m_selecting].id;
			}
			return 0;
		}

		/// <summary>
		/// データベースに設定されている番号を取得
		/// </summary>
		public int GetSelected()
		{
			return m_selected;
		}

		/// <summary>
		/// データベースに設定されているIDを取得
		/// </summary>
		public int GetSelectedId()
		{
			// Returns 0 when the committed index is -1 or out of range.
			if(m_selected >= 0 && m_selected < m_itemList.Count)
			{
				return m_itemList[m_selected].id;
			}
			return 0;
		}

		/// <summary>
		/// スクロールの設定
		/// </summary>
		private void scrollSet()
		{
			m_rectScrollrect = eScrollRect.gameObject.GetComponent<RectTransform>();
			// パネルの数
			float width = eLayout.cellSize.x * m_freeItem.Count + eLayout.spacing.x * (m_freeItem.Count == 0 ? 0 : (m_freeItem.Count - 1));
			float height = eLayout.cellSize.y;

			// 現在の座標
			float current = -(eLayout.cellSize.x * m_selecting + eLayout.spacing.x * (m_selecting == 0 ? 0 : (m_selecting - 1)) + eLayout.cellSize.x / 2);
			// fRangeMin aligns the strip's left edge with the viewport's left edge, and fRangeMax
			// aligns its right edge with the viewport's right edge. For viewport 600 and width 540
			// the range is -300 to -240, so -260 is clamped to -240. The second clamp wins
			// whenever the content is narrower than the viewport.
			float fRangeMin = -m_rectScrollrect.sizeDelta.x / 2;
			float fRangeMax = -width - fRangeMin;

			// 座標の設定
			if (current > fRangeMin)
				current = fRangeMin;
			if (current < fRangeMax)
				current = fRangeMax;
			m_rectLayout = eLayout.gameObject.GetComponent<RectTransform>();
			// Centre anchor plus left pivot make localPosition.x the left edge, which Update's
			// arrow tests rely on.
			m_rectLayout.anchorMin = new Vector2(0.5f, 0.5f);
			m_rectLayout.anchorMax = new Vector2(0.5f, 0.5f);
			m_rectLayout.pivot = new Vector2(0.0f, 0.5f);
			m_rectLayout.localPosition = new Vector3(current, m_rectLayout.localPosition.y, 0);
			m_rectLayout.sizeDelta = new Vector2(width, height);
		}

		/// <summary>
		/// 翻訳
		/// </summary>
		private void localize()
		{
			// Fixed labels are refreshed on every enable; the Reset button uses the cancel text
			// key.
			ePreviewText.text = TextDataManager.Change("MSG_COMMON_T_PREVIEW");
			eBtnOkText.text = TextDataManager.Change("MSG_COMMON_B_OK");
			eBtnResetText.text = TextDataManager.Change("MSG_COMMON_B_CANCEL");
		}
	}
}
