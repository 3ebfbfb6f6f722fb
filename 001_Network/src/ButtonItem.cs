/*
 * One cell in an item grid, reused from a pool for owned item stacks, shop products, in-app
 * products and medal exchanges. Each SetParam method stores its own data and writes the name, icon
 * and number, but it turns off nothing it does not use. A reused cell therefore needs
 * InitObjectActive first, or badges from its last use remain. A tap is routed to the first owner
 * that is set (shop dialog, then medal dialog, then item scene) unless the lock image is locked.
 * CreateAvatarImage renders a player into a texture through a temporary avatar that is destroyed
 * when rendering finishes or the cell is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayerAvatar;

/// <summary>
/// アイテム一覧の1マス（ショップ商品・課金商品・メダル交換・所持アイテム）。
/// ShopBase / ItemBaseScene がプールして並べ、タップで持ち主の OnButtonClick に渡す
/// </summary>
[AddComponentMenu("UI/Item/ButtonItem")]
public class ButtonItem : MonoBehaviour
{
	/// <summary>ボタンの用途</summary>
	public enum Type
	{
		Select,		// ダイアログ内の表示
		Use,		// 所持アイテム
		Buy,		// ショップ商品
		Medal,		// メダル・チケット交換
	}

	protected enum State
	{
		None,
		Init,		// 表示の作り直し待ち
	}

	public GameObject eButtonItem;
	public Image eParamBackUpper;
	public LockImage e_LockImage;

	public Text eTextItemName;
	public Text eTextItemNumber;
	public Text eTextItemNumberBellevo;
	public RawImage eRawImageItem;
	public RawImage eRawImagePlayer;
	public RawImage eRawImageItemDrink;
	public Image eDummyImagePlayer;
	public Image eImageBfbCoinUp;
	public Image eImageBfbCoin;
	public Image eImageClubMoney;
	public Image eImageSale;
	public Image eImageBonus;

	public GameObject e_BaseLimitSet;		// 期限（時計アイコン）
	public RemainingTime e_TextLimit;
	public GameObject e_BaseRemaining;		// 残数
	public Text e_TextRemaining;
	public GameObject e_BasePeriod;			// 期間
	public Text e_TextPeriod;
	public Image e_SpConditions;			// 制限条件
	public Text e_TextConditions;

	/// <summary>プールで使用中</summary>
	public bool mIsUse;
	/// <summary>所持アイテム一覧の持ち主</summary>
	public ItemBaseScene mItemScene;

	protected State mState = State.None;
	protected Type mType = Type.Select;
	protected ItemStack mItemStack;

	private ItemShopDialog m_shopScene;
	private MedalTradeDialog m_medalScene;
	private ShopItemData m_shopItemData;
	private IapShopItemData m_iapShopItemData;
	private ExchangeMedalData m_exchangeMedalData;
	private AvatarController m_avatar;

	/// <summary>表示の作り直し中でない</summary>
	public bool IsIdle
	{
		get { return mState == State.None; }
	}

	/// <summary>付け外しする表示をすべて隠す</summary>
	public void InitObjectActive()
	{
		// Hides every badge, limit and period block, so nothing from the previous product shows on
		// the reused cell.
		setActive(e_BaseLimitSet, false);
		setActive(e_BaseRemaining, false);
		setActive(e_BasePeriod, false);
		setActive(e_SpConditions, false);
		setActive(eTextItemNumberBellevo, false);
		setActive(eImageBfbCoinUp, false);
		setActive(eImageBfbCoin, false);
		setActive(eImageClubMoney, false);
		setActive(eImageSale, false);
		setActive(eImageBonus, false);
		setActive(eRawImagePlayer, false);
		setActive(eRawImageItemDrink, false);
		if (e_LockImage != null)
		{
			// Cleared here so that setRemaining locks the cell again only when the new data has
			// run out.
			e_LockImage.mLocked = false;
		}
	}

	public void SetShopScene(ItemShopDialog scene)
	{
		m_shopScene = scene;
	}

	public void SetMedalScene(MedalTradeDialog scene)
	{
		m_medalScene = scene;
	}

	/// <summary>所持アイテム（アイコン・名前・所持数）</summary>
	public void SetParamItemStack(ItemStack stack, Type type)
	{
		mItemStack = stack;
		mType = type;
		if (stack == null)
		{
			// mItemStack and mType are stored even when the stack is null, in which case GetItemId
			// returns 0.
			return;
		}
		setName(GameCommonManager.GetItemName(stack.item_id));
		// The image is switched on only when SetItemImage reports success; otherwise it keeps its
		// previous visibility.
		if (eRawImageItem != null && GameCommonManager.SetItemImage(eRawImageItem.gameObject, stack.item_id, true))
		{
			eRawImageItem.gameObject.SetActive(true);
		}
		setNumber(stack.cnt);
	}

	/// <summary>ショップ商品（購入数の上限と表示レベル制限）</summary>
	public void SetParamShopItem(ShopItemData data, UserShop user_shop, Type type)
	{
		m_shopItemData = data;
		mType = type;
		if (data == null)
		{
			return;
		}
		setName(data.name);
		setIcon(data.LoadIcon());
		setNumber(data.cost_value);
		// The sale badge shows when cost_sale_value is greater than cost_value; for example, 500
		// against 300 shows it, and equal values hide it.
		setActive(eImageSale, data.cost_sale_value > data.cost_value);

		// No purchase record counts as nothing bought, so the full limit remains.
		int bought = (user_shop != null) ? user_shop.buy_count : 0;
		setRemaining(data.limit_number, bought);
		setLevelCondition(data.limit_level);
	}

	/// <summary>課金商品（価格の表示文字列）</summary>
	public void SetParamIapShopItem(IapShopItemData data, List<IapShopItemAdditionsData> additions, Type type)
	{
		m_iapShopItemData = data;
		mType = type;
		if (data == null)
		{
			return;
		}
		setName(data.name);
		setIcon(data.LoadIcon());
		if (eTextItemNumber != null)
		{
			// The price is shown as the product's ready-made string rather than a number.
			eTextItemNumber.text = data.price_str;
		}
		// The bonus badge needs at least one addition; a null list counts as none.
		setActive(eImageBonus, additions != null && additions.Count > 0);
	}

	/// <summary>メダル交換（必要メダル数）</summary>
	public void SetParamMedal(ExchangeMedalData data)
	{
		m_exchangeMedalData = data;
		// Drops any owned stack from an earlier use, so GetItemId returns 0 for a medal cell.
		mItemStack = null;
		mType = Type.Medal;
		if (data == null)
		{
			return;
		}
		setName(data.name);
		setIcon(data.LoadIcon());
		if (eTextItemNumber != null)
		{
			eTextItemNumber.text = TextFormatter.Format(TextDataManager.Change("MSG_MEDAL_T_EXCHANGERATE01"), data.exchange_num.ToString());
		}
		// Only exchange types above 0 show a period; type 0 leaves the period block as it was.
		if (e_BasePeriod != null && data.exchange_type > 0)
		{
			e_BasePeriod.SetActive(true);
			e_TextPeriod.text = data.PeriodMessageId();
		}
		setLevelCondition(data.limit_level);
	}

	/// <summary>メダル交換の交換済み回数（上限があれば残数を出し、無くなればロック）</summary>
	public void SetParamMedalExchangeCount(int exchange_count)
	{
		if (m_exchangeMedalData != null)
		{
			// Does nothing until SetParamMedal has stored data, and an exchange with no limit only
			// hides the remaining block.
			setRemaining(m_exchangeMedalData.limit_number, exchange_count);
		}
	}

	/// <summary>購入・交換の個数（数字欄に出す）</summary>
	public void SetBuyNumLimit(int num)
	{
		setActive(eTextItemNumberBellevo, true);
		if (eTextItemNumberBellevo != null)
		{
			eTextItemNumberBellevo.text = num.ToString();
		}
	}

	public void SetTimeIconActive(bool active)
	{
		setActive(e_BaseLimitSet, active);
	}

	public int GetItemId()
	{
		return (mItemStack != null) ? mItemStack.item_id : 0;
	}

	public int GetShopItemId()
	{
		return (m_shopItemData != null) ? m_shopItemData.id : 0;
	}

	/// <summary>スクロール内容での横位置（中心）</summary>
	public float GetPosX()
	{
		// anchoredPosition is the pivot's position, which is the centre only when pivot x is 0.5.
		return ((RectTransform)transform).anchoredPosition.x;
	}

	/// <summary>このボタンを左端に出すスクロール位置</summary>
	public float GetFocusPosX()
	{
		RectTransform rect = (RectTransform)transform;
		// Subtracts the part of the width that lies left of the pivot. For example, x 500, width
		// 200 and pivot 0.5 give 400, the left edge.
		return rect.anchoredPosition.x - rect.rect.width * rect.pivot.x;
	}

	public void ResetScale()
	{
		transform.localScale = Vector3.one;
	}

	/// <summary>スクロールの端で薄くする</summary>
	public void SetSellAlpha(float alpha)
	{
		// Needs a CanvasGroup on the same object; without one the call does nothing.
		CanvasGroup group = GetComponent<CanvasGroup>();
		if (group != null)
		{
			group.alpha = alpha;
		}
	}

	/// <summary>描いたアイコン・選手画像を捨てる</summary>
	public void DeleteTexture()
	{
		// Only the references are cleared; the textures themselves are not destroyed here.
		if (eRawImageItem != null)
		{
			eRawImageItem.texture = null;
		}
		if (eRawImagePlayer != null)
		{
			eRawImagePlayer.texture = null;
		}
		releaseAvatar();
	}

	/// <summary>タップ：持ち主の画面に選ばれた商品・アイテムを渡す</summary>
	public virtual void OnButtonClick()
	{
		// Locked cells, such as ones with no purchases left, ignore taps entirely.
		if (e_LockImage != null && e_LockImage.mLocked)
		{
			return;
		}
		// Only the first owner that is set receives the tap. The shop receives both the shop data
		// and the in-app data, whichever were last set on this cell.
		if (m_shopScene != null)
		{
			m_shopScene.OnButtonClick(m_shopItemData, m_iapShopItemData);
		}
		else if (m_medalScene != null)
		{
			m_medalScene.OnButtonClick(m_exchangeMedalData);
		}
		else if (mItemScene != null)
		{
			mItemScene.OnButtonClick(mItemStack);
		}
	}

	/// <summary>選手の立ち絵を描いて eRawImagePlayer に出す</summary>
	protected IEnumerator CreateAvatarImage(int player_id, bool is_substitute)
	{
		if (is_substitute)
		{
			// The ID is swapped for its substitute before the master lookup; an ID with no master
			// row ends the coroutine with nothing drawn.
			player_id = SubstituteFootballerDataManager.Substitute(player_id);
		}
		PcFootballerData data = PcFootballerDataManager.Get(player_id);
		if (data == null)
		{
			yield break;
		}

		AvatarInfomation avatarInfo = new AvatarInfomation();
		avatarInfo.SetInfomation(data.GetPersonAvatarInfomation());
		// The uniform look is chosen by the player's position.
		avatarInfo.SetInfomation(new UniformAvatarInfomation(), data.position_id);

		// Any avatar left from an earlier render is destroyed first, so at most one exists per
		// cell.
		releaseAvatar();
		m_avatar = AvatarController.Create(avatarInfo, true);
		m_avatar.transform.SetParent(transform, false);
		m_avatar.SetVisible(false);
		// Hidden and moved 1000 units down, so the model does not appear on screen while it waits
		// to be rendered.
		m_avatar.transform.localPosition = new Vector3(0, -1000f, 0);

		RenderPlayer.RenderSetting render_setting = new RenderPlayer.RenderSetting();
		render_setting.mMotion = "StatusStandC";
		// The pose is sampled halfway through the StatusStandC motion, at the 256 icon size.
		render_setting.mMotionNormalizedTime = 0.5f;
		render_setting.mCameraType = RenderPlayer.CameraType.ICON;
		render_setting.mSize = RenderPlayer.ResolutionSize.SIZE_256;

		// The render is requested on the next frame, so the avatar has existed for one frame
		// before rendering.
		yield return null;
		// The callback shows the texture, hides the placeholder image and destroys the avatar. If
		// DeleteTexture ran first, the avatar is already gone and that release does nothing.
		RenderPlayer.mInstance.RenderRequest(m_avatar, render_setting, (Texture2D texture) =>
		{
			if (eRawImagePlayer != null)
			{
				eRawImagePlayer.texture = texture;
				eRawImagePlayer.gameObject.SetActive(true);
			}
			setActive(eDummyImagePlayer, false);
			releaseAvatar();
		});
	}

	private void releaseAvatar()
	{
		if (m_avatar != null)
		{
			// Cleans the avatar before destroying its object and clears the field, so a second
			// call is harmless.
			m_avatar.CleanAvatar(AvatarController.AccessFlag.Normal);
			Destroy(m_avatar.gameObject);
			m_avatar = null;
		}
	}

	private void setName(string name)
	{
		if (eTextItemName != null)
		{
			// A null name shows as empty text.
			eTextItemName.text = name ?? string.Empty;
		}
	}

	private void setNumber(int value)
	{
		if (eTextItemNumber != null)
		{
			// Also shows the number text again, which a previous use may have hidden.
			eTextItemNumber.gameObject.SetActive(true);
			eTextItemNumber.text = value.ToString();
		}
	}

	private void setIcon(Texture texture)
	{
		// A null texture leaves the previous icon in place.
		if (eRawImageItem != null && texture != null)
		{
			eRawImageItem.texture = texture;
			eRawImageItem.gameObject.SetActive(true);
		}
	}

	/// <summary>上限 limit があれば残数を出し、残りが無ければロック</summary>
	private void setRemaining(int limit, int used)
	{
		// A limit of 0 or below means no limit: the remaining block is hidden and the lock is left
		// as it was.
		if (limit <= 0)
		{
			setActive(e_BaseRemaining, false);
			return;
		}
		// For example, limit 3 with 1 used shows 2 and stays unlocked, while 3 used gives 0 and
		// locks. More uses than the limit give a negative count, which also locks.
		int remaining = limit - used;
		setActive(e_BaseRemaining, true);
		if (e_TextRemaining != null)
		{
			e_TextRemaining.text = TextFormatter.Format(TextDataManager.Change("MSG_SHOP_T_ITEMINFO_LIMITED_QUANTITY"), remaining);
		}
		if (e_LockImage != null)
		{
			e_LockImage.mLocked = remaining <= 0;
		}
	}

	/// <summary>表示レベル制限の強調</summary>
	private void setLevelCondition(int limit_level)
	{
		// A level of 0 or less hides the condition badge and leaves its text as it was.
		setActive(e_SpConditions, limit_level > 0);
		if (limit_level > 0 && e_TextConditions != null)
		{
			e_TextConditions.text = TextFormatter.Format(TextDataManager.Change("MSG_SHOP_T_ITEMINFO_LIMITED_LV"), limit_level);
		}
	}

	/// <summary>
	/// Both overloads skip missing references, so optional inspector fields can be left empty.
	/// </summary>
	private static void setActive(Component component, bool active)
	{
		if (component != null)
		{
			component.gameObject.SetActive(active);
		}
	}

	private static void setActive(GameObject obj, bool active)
	{
		if (obj != null)
		{
			obj.SetActive(active);
		}
	}
}
