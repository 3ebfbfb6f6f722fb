/*
 * Holds the shared base for shop dialogs that list pooled ButtonItem objects in a horizontal
 * ScrollRect. Subclasses fill the pool through AddObjectItem, call sizeSet to fit the content to
 * the grid, then run panelAlphaProc and arrowProc so that off-screen items are deactivated, edge
 * items fade, and the page arrows track the scroll position. Closing hides every pooled item, and
 * Finish always runs ExitProc before the base Dialog finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//--------------------------------------------------------------------------
//-  ショップ共通処理
//--------------------------------------------------------------------------
public class ShopBase : Dialog
{
	//ボタンのプレハブ
	public GameObject eItemPrefab;
	//移動ページ表示矢印
	public GameObject ePageArrowL;
	public GameObject ePageArrowR;
	//キャンペーンテロップの表示用
	public CampaignTelopScroll eCampaignTelopScroll;
	//スクロールレクトトランスフォーム
	public ScrollRect eScrollRect;
	public RectTransform eScrollRectTransform;
	public GridLayoutGroup eGridLayoutGroup;
	/// <summary>
	/// Set by Init, so that the next sizeSet that finds active items snaps the content back to the
	/// origin once.
	/// </summary>
	protected bool m_scrollInit = false;
	//タイトル文字
	public Text eTitleText;
	//close ボタンオブジェクト
	public GameObject eButtonClose;

	[HideInInspector]
	public bool mIsDialog = false;

	public RectTransform eCanvasItemTransform;

	//戻り値
	public enum Result
	{
		CLOSE = 0,
		KIND,
	}

	private static Dialog.Callback s_dialogCallback = null;

	protected List<ButtonItem> m_buttonItemList = new List<ButtonItem>();

	/// <summary>
	/// DISABLE_WIDTH_SIZE is the margin outside the viewport beyond which items are deactivated.
	/// ALPHA_WIDTH_SIZE is the band inside each edge where items fade. ARROW_DISABLE_WIDTH_SIZE is
	/// the tolerance for treating the content as being at either end.
	/// </summary>
	private static readonly float DISABLE_WIDTH_SIZE = 100;
	private static readonly float ALPHA_WIDTH_SIZE = 100;
	private static readonly float ARROW_DISABLE_WIDTH_SIZE = 0.1f;

	/// <summary>
	/// Starts as KIND, and only the close button switches it to CLOSE before Finish.
	/// </summary>
	protected int m_result = (int)Result.KIND;

	//実行前処理
	public override void Start()
	{
		// When the shop is embedded in a scene rather than used as a dialog, the base Dialog
		// start-up is skipped.
		if(mIsDialog)
		{
			base.Start();
		}
	}

	public virtual void Init()
	{
		if(mIsDialog && eCanvasItemTransform!=null)
		{
			eCanvasItemTransform.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		}


		// Both arrows stay hidden until arrowProc has measured the content.
		m_scrollInit = true;
		ePageArrowL.SetActive(false);
		ePageArrowR.SetActive(false);
	}
	//===============================================================================
	//透明化処理
	protected void panelAlphaProc()
	{
		//透明処理
		if(eScrollRect!=null)
		{
			foreach(ButtonItem obj in m_buttonItemList)
			{
				// Only pooled items that are in use take part, so returned items stay hidden while
				// the list scrolls.
				if(obj.mIsUse)
				{
					//見えない位置で非アクティブにする
					//--左端
					if(-eScrollRect.content.anchoredPosition.x-DISABLE_WIDTH_SIZE > obj.GetPosX())
					{	//非表示
						if(obj.gameObject.activeSelf)
						{
							obj.gameObject.SetActive(false);
						}
					}
					//--右端
					else if(-eScrollRect.content.anchoredPosition.x+eScrollRectTransform.sizeDelta.x+DISABLE_WIDTH_SIZE < obj.GetPosX())
					{	//非表示
						if(obj.gameObject.activeSelf)
						{
							obj.gameObject.SetActive(false);
						}
					}
					//--表示
					else  if(obj.gameObject.activeSelf==false)
					{	//表示
						obj.ResetScale();
						obj.gameObject.SetActive(true);
					}

					//アルファ処理
					if(obj.gameObject.activeSelf)
					{
						//--左端
						if(-eScrollRect.content.anchoredPosition.x+ALPHA_WIDTH_SIZE > obj.GetPosX())
						{
							// The viewport's left edge in content space is -anchoredPosition.x.
							// For example, with content at x=-300 an item at x=350 lies inside the
							// 300..400 band, so alpha = 100-(400-350) = 50, which sets the item to
							// 0.5.
							float alpha = ALPHA_WIDTH_SIZE - ((-eScrollRect.content.anchoredPosition.x+ALPHA_WIDTH_SIZE) - obj.GetPosX());
							obj.SetSellAlpha(alpha/ALPHA_WIDTH_SIZE);
						}
						//--右端
						else if(-eScrollRect.content.anchoredPosition.x+eScrollRectTransform.sizeDelta.x-ALPHA_WIDTH_SIZE < obj.GetPosX())
						{
							float alpha = ALPHA_WIDTH_SIZE - (obj.GetPosX()-(-eScrollRect.content.anchoredPosition.x+eScrollRectTransform.sizeDelta.x-ALPHA_WIDTH_SIZE));
							obj.SetSellAlpha(alpha/ALPHA_WIDTH_SIZE);
						}
						else
						{
							obj.SetSellAlpha(1.0f);
						}
					}

				}
			}
		}
	}
	//===============================================================================
	//矢印の表示切替
	protected void arrowProc()
	{
		if(eScrollRectTransform!=null && eScrollRect !=null)
		{
			// The arrows appear only when the content is wider than the viewport; otherwise there
			// is nothing to page to.
			if(eScrollRectTransform.sizeDelta.x < eScrollRect.content.sizeDelta.x)
			{

				if(eScrollRect.content.anchoredPosition3D.x >= -ARROW_DISABLE_WIDTH_SIZE)
				{	//非表示
					ePageArrowL.SetActive(false);
				}
				else
				{	//表示
					ePageArrowL.SetActive(true);
				}

				// For example, with content 1000 wide and a viewport 600 wide, the right arrow
				// hides once x <= -399.9, which is the far end.
				if(eScrollRect.content.anchoredPosition3D.x <= -(eScrollRect.content.sizeDelta.x-eScrollRectTransform.sizeDelta.x-ARROW_DISABLE_WIDTH_SIZE))
				{	//非表示
					ePageArrowR.SetActive(false);
				}
				else
				{	//表示
					ePageArrowR.SetActive(true);
				}
			}
			else
			{
				ePageArrowL.SetActive(false);
				ePageArrowR.SetActive(false);
			}
		}
	}
	//===============================================================================
	//全非表示
	public void AllHideObject()
	{
		// Returns every pooled item by clearing mIsUse and deactivating it, so AddObjectItem can
		// reuse it. Textures are released first.
		foreach(ButtonItem obj in m_buttonItemList)
		{
			obj.DeleteTexture();
			obj.gameObject.SetActive(false);
			obj.mIsUse = false;
		}
	}

	//===============================================================================
	//ボタンオブジェクト用
	public ButtonItem AddObjectItem()
	{
		ButtonItem butt = null;
		//未使用を探す
		foreach(ButtonItem obj in m_buttonItemList)
		{
			// Reuse needs both conditions. An item that panelAlphaProc deactivated for scrolling
			// is still in use and is skipped.
			if(obj.gameObject.activeSelf==false && obj.mIsUse==false)
			{
				butt = obj;
				butt.gameObject.SetActive(true);
				butt.mIsUse = true;
				break;
			}
		}

		//無かったら生成
		if(butt == null)
		{
			GameObject newObj = Instantiate(eItemPrefab);

			butt = newObj.GetComponent<ButtonItem>();
			m_buttonItemList.Add(butt);
			butt.gameObject.SetActive(true);
			butt.mIsUse = true;
		}
		// Passing false keeps the prefab's local layout under the grid instead of preserving its
		// world position.
		butt.gameObject.transform.SetParent(eScrollRect.content.transform, false);
		if(butt.eButtonItem != null)
		{
			butt.eButtonItem.SetActive(false);
		}
		return butt;

	}

	//===============================================================================
	//スクロールレクトサイズ更新
	protected void sizeSet()
	{
		int num = 0;

		foreach (ButtonItem child in m_buttonItemList)
		{
			if (child.gameObject.activeSelf)
			{
				num++;
			}
		}

		if (num > 0)
		{
			// The content is sized from the grid's computed minimum size and is left unchanged
			// when no item is active.
			float mwidth = eGridLayoutGroup.minWidth;
			float mheight = eGridLayoutGroup.minHeight;
			
			//サイズ算出後
			eScrollRect.content.sizeDelta = new Vector2(mwidth , mheight);
			// Zeroing the velocity stops leftover inertia from scrolling the resized content.
			eScrollRect.velocity = new Vector2(0.0f, 0.0f);

			if(m_scrollInit)
			{
				m_scrollInit = false;
				
				eScrollRect.content.anchoredPosition3D = new Vector3(0, 0,0);
			}
		}
	}
	//===============================================
	//GridLayoutGroupのオンオフ切替
	protected void setGridLayoutGroup(bool flg)
	{
		if(eGridLayoutGroup!=null)
		{
			eGridLayoutGroup.enabled = flg;
		}
	}
	//===============================================
	//クローズボタン
	public void OnButtonClickClose()
	{
		Sound.PlayCancelSE();
		
		AllHideObject();
		
		m_result = (int)Result.CLOSE;
		// Finish triggers the subclass ExitProc before the Dialog result callback.
		Finish(m_result);
	}
	//===============================================================================
	//終了時処理
	public virtual void ExitProc()
	{
	}
	//強制終了
	protected override void Finish(int result)
	{
		//各シーンおよびダイアログ個別の終了処理
		ExitProc();
		base.Finish(result);
	}
	//===============================================
	//終了時
	public void Exit()
	{
		// Unloads the arrow textures and drops the references. Init and arrowProc use these fields
		// without checks, so neither should run after this.
		if(ePageArrowL)
		{
			var image = ePageArrowL.GetComponent<Image>();
			if(image.sprite!=null)
			{
				Resources.UnloadAsset(image.sprite.texture);
			}
			ePageArrowL = null;
		}
		if(ePageArrowR)
		{
			var image = ePageArrowR.GetComponent<Image>();
			if(image.sprite!=null)
			{
				Resources.UnloadAsset(image.sprite.texture);
			}
			ePageArrowR = null;
		}
	}
	//ロックボタンタップ処理
	//str : 購入制限条件下限値(テキスト置換)
	public void OnButtonClickLock(string str)
	{
		// str is treated as a text id and resolved to display text before being shown in an
		// OK-only dialog with an empty callback.
		str = TextDataManager.Change(str);
		
		DialogManager.mInstance.CallAppliDialogBase(
			str,
			BaseDialog.ButtonType.Ok, 
			(dialog, result) => { },
			true,
			null,
			false,
			TextAnchor.UpperCenter);
	}
}
