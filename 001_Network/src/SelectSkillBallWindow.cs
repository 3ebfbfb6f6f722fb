/*
 * Builds a horizontally scrolling window of item buttons from a Resources prefab. The caller uses
 * Create, then Open, which hooks the scroll listener and hides the arrows, then appends items by
 * id. Each button holds the id with the count from GameStateManager.HaveItemStack and raises
 * OnSelectEvent with that id when clicked. Close raises OnCloseEvent before destroying the window.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SelectSkillBallWindow : MonoBehaviour
{
	private static string PrefabPath = "Common/SkillBall/Prefab/SelectSkillBallWindow";
	public static SelectSkillBallWindow Create()
	{
		// Returns null when no prefab exists at PrefabPath, so callers must check.
		SelectSkillBallWindow dialog = Resources.Load<SelectSkillBallWindow>(PrefabPath);
		if (dialog != null)
		{
			return GameObject.Instantiate(dialog);
		}
		return null;
	}

	public delegate void OnCloseHandler(SelectSkillBallWindow self);
	public event OnCloseHandler OnCloseEvent;

	public delegate void OnSelectHandler(SelectSkillBallWindow self, int itemID);
	public event OnSelectHandler OnSelectEvent;

	public int ItemCount { get { return this.m_ButtonItemList.Count; } }

	[SerializeField][Tooltip("リスト表示用影制御")]
	private ListShadowController eShadowController;

	[SerializeField][Tooltip("アイテム単体表示用プレハブ")]
	private ButtonItem eButtonItemPrefab;

	[SerializeField][Tooltip("アイテムの挿入先")]
	private Transform eItemRoot;

	[SerializeField][Tooltip("情報通知用テキスト")]
	private Text eInfomationText;

	[SerializeField][Tooltip("スクロール矩形")][Header("Scroll関係")]
	private ScrollRect eScrollRect;
	/// <summary>
	/// Set in Open together with the listener registration, so it is assigned before onScrollUpdate
	/// can run.
	/// </summary>
	private RectTransform m_ScrollRectTransform;

	[SerializeField][Tooltip("スクロール通知オブジェクト")]
	private GameObject[] eScrollArrows = new GameObject[2];

	private List<ButtonItem> m_ButtonItemList = new List<ButtonItem>();

	public void Open()
	{
		if (eScrollRect != null)
		{
			eScrollRect.onValueChanged.AddListener(onScrollUpdate);
			m_ScrollRectTransform = eScrollRect.GetComponent<RectTransform>();
		}

		if (eScrollArrows != null)
		{
			foreach(var arrow in eScrollArrows)
			{
				if (arrow != null) arrow.SetActive(false);
			}
		}
		this.gameObject.SetActive(true);
	}
	
	public void Close()
	{
		if (OnCloseEvent != null)
		{
			OnCloseEvent(this);
		}
		DestroyObject(this.gameObject);
	}

	public void AppendItem(int itemId)
	{
		var buttonItem = createButtonItem();
		buttonItem.SetParamItemStack(new ItemStack(itemId, GameStateManager.HaveItemStack(itemId)), ButtonItem.Type.Use);
		this.m_ButtonItemList.Add(buttonItem);
	}

	public void AppendItem(params int[] itemIds)
	{
		// Buttons are built in itemIds order and then added to the list together.
		var items = new ButtonItem[itemIds.Length];
		for (int i = 0; i < itemIds.Length; ++i)
		{
			var item = this.createButtonItem();
			items[i] = item;
			var itemId = itemIds[i];
			item.SetParamItemStack(new ItemStack(itemId, GameStateManager.HaveItemStack(itemId)), ButtonItem.Type.Use);
		}
		this.m_ButtonItemList.AddRange(items);
	}
	
	private ButtonItem createButtonItem()
	{
		var item = Instantiate(eButtonItemPrefab, eItemRoot);
		if (item != null)
		{
			Button button = item.eButtonItem.GetComponent<Button>();
			if (button != null)
			{
				button.onClick.RemoveAllListeners();
				// The lambda captures item, so each button reports its own item's id.
				button.onClick.AddListener(() => { this.onButtonItemClick(item); });
			}
		}
		return item;
	}	

	private void onButtonItemClick(ButtonItem item)
	{		
		if (OnSelectEvent != null)
		{
			OnSelectEvent(this, item.GetItemId());
		}
	}
	
	public void EmptyItems()
	{
		this.eInfomationText.text = TextDataManager.Change("MSG_ITEM_D_NOPLAYER");
		this.eInfomationText.gameObject.SetActive(true);
		// Hides the item root and shows the localized message in its place.
		this.eItemRoot.gameObject.SetActive(false);
	}

	void onScrollUpdate(Vector2 scrollPosition)
	{
		if (eScrollArrows != null && eScrollArrows.Length >= 2)
		{
			// The content's x position goes negative as it scrolls left, so its negation is the
			// scroll distance. Within 0.1 of the start, only the second arrow shows.
			if (-eScrollRect.content.anchoredPosition3D.x <= 0.1f)
			{
				eScrollArrows[0].SetActive(false);
				eScrollArrows[1].SetActive(true);
			}
			else if (-eScrollRect.content.anchoredPosition3D.x >= eScrollRect.content.sizeDelta.x -  m_ScrollRectTransform.sizeDelta.x - 0.1f)
			{
				// A distance within 0.1 of content width minus viewport width is the far end,
				// where only the first arrow shows. For example, with content 800 and viewport
				// 300, the end starts at 499.9.
				eScrollArrows[0].SetActive(true);
				eScrollArrows[1].SetActive(false);
			}
			else
			{
				eScrollArrows[0].SetActive(true);
				eScrollArrows[1].SetActive(true);
			}

			// Content no wider than the viewport cannot scroll, so both arrows are hidden, which
			// overrides the choice above.
			if (eScrollRect.content.rect.width <= m_ScrollRectTransform.rect.width)
			{
				foreach( var arrow in eScrollArrows )
				{
					if (arrow != null) arrow.SetActive(false);
				}
			}
		}
	}
}
