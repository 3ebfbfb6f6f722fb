/*
 * Places and drives the shop's scene-switch tabs. Start shows only the two tabs listed for the
 * current kind. The first goes at the SHOP tab's authored position and the second is mirrored
 * across x=0, while all other tabs are deactivated. While placing them it loads the exchange
 * masters so campaign badges can be chosen, starts delayed badge display, and then resets those
 * masters. Clicking a tab plays a sound, logs the event and changes to the scene mapped in
 * m_sceneTabDescs. setLock turns clicks and the tab buttons on or off together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using SceneName = SceneChanger.SceneName;

/// <summary>
/// ショップ画面のタブ.
/// 【補足】
/// 配置済みの番号を最左配置とする
/// 配置としてはそれ以降の配置番号が配置されていくという形
/// ※原因不明の不具合。配置しなくてもいいような処理の流れで不具合発生。
/// </summary>
public class ShopSceneTab : MonoBehaviour
{
	/// <summary>
	/// Values double as indexes into eTabObjects, and COUNT is the required array length.
	/// </summary>
	public enum TabKind
	{
		EXCHANGE_MEDAL,
		EXCHANGE_TICKET,
		SHOP,
		COUNT,
	}

	[SerializeField]
	public TabKind eCurrentTabKind = TabKind.SHOP;
	
	[SerializeField]
	public GameObject[] eTabObjects = new GameObject[0];

	/// <summary>
	/// シーン名と, 選択タブがセットされたときに表示するボタンの種類をセットにしたデータ
	/// </summary>
	private Dictionary<TabKind, TabDesc> m_sceneTabDescs = new Dictionary<TabKind, TabDesc>()
	{
		{TabKind.SHOP,
			new TabDesc(
				SceneName.ITEM_SHOP,
				new List<TabKind>()
				{
					TabKind.EXCHANGE_MEDAL,
					TabKind.EXCHANGE_TICKET,
				}
			)
		},
		{TabKind.EXCHANGE_MEDAL,
			new TabDesc(
				SceneName.MEDAL_TRADE,
				new List<TabKind>()
				{
					TabKind.SHOP,
					TabKind.EXCHANGE_TICKET,
				}
			)
		},
		{ TabKind.EXCHANGE_TICKET,
			new TabDesc(
				SceneName.EXCHANGE_TICKETS,
				new List<TabKind>()
				{
					TabKind.SHOP,
					TabKind.EXCHANGE_MEDAL,
				}
			)
		},
	};

	// キャンペーンバッジを表示するまでの遅延Frame数
	static readonly int BADGE_SHOW_DELAY_FRAME = 10;

	void Start()
	{
		// 配置可能なオブジェクトがセットされてなかったら何もしない
		if (eTabObjects.Length != (int)TabKind.COUNT)
		{
			// Nothing is loaded or moved in this case, so tabs keep their authored positions and
			// active states.
			return;
		}

		// キャンペーン判定のために交換所データが必要
		loadExchangeMasters();

		// 配置済みの番号を最左配置とする
		// 配置としてはそれ以降の配置番号が配置されていくという形
		// ※原因不明の不具合。配置しなくてもいいような処理の流れで不具合発生。
		Vector3 left_pos = eTabObjects[(int)TabKind.SHOP].transform.localPosition;
		// For example, if the SHOP tab sits at (-200,10,0) the slots are (-200,10,0) and
		// (200,10,0). In the SHOP scene EXCHANGE_MEDAL takes the left slot and EXCHANGE_TICKET the
		// right.
		Vector3[] tab_positions =
		{
			left_pos,
			new Vector3(
				-left_pos.x,
				left_pos.y,
				left_pos.z
			),
		};

		TabDesc tab_desc;
		if (m_sceneTabDescs.TryGetValue(eCurrentTabKind, out tab_desc))
		{
			for (int i = 0; i < eTabObjects.Length; ++i)
			{
				//不具合防止のために配置しないオブジェクトは無効
				TabKind tab_kind = (TabKind)i;
				bool obj_is_active = true;
				// The current kind is never in its own list, so IndexOf returns -1 and that tab is
				// deactivated. The bounds check also stops any entry beyond the two slots from
				// being placed.
				int pos_index = tab_desc.m_activeTabKinds.IndexOf(tab_kind);
				if (pos_index >= 0 && pos_index < tab_positions.Length)
				{
					// 指定の配置にする
					eTabObjects[i].transform.localPosition = tab_positions[pos_index];

					// キャンペーンバッジ表示開始
					var badge = eTabObjects[i].GetComponentInChildren<FooterSubMenuBadge>(true);
					if (badge != null)
					{
						string badge_text_id;
						if (getValidCampaignBadge(tab_kind, out badge_text_id))
						{
							StartCoroutine(startShowBadge(badge, badge_text_id));
						}
						else
						{
							badge.gameObject.SetActive(false);
						}
					}
				}
				else
				{
					// 配置しないタブは無効
					obj_is_active = false;
				}

				eTabObjects[i].SetActive(obj_is_active);
			}
		}

		// The reset applies whenever a master is set up, including one that was loaded before this
		// Start ran.
		clearExchangeMasters();
	}

	//-------------------------------------------------------------------------------
	//タブタップ処理
	public void OnClickSceneTab(int tab_kind)
	{
		//順当なタブ選択でない時は何もしない
		if (tab_kind < 0 && tab_kind >= (int)TabKind.COUNT)
		{
			return;
		}

		// このコンポーネントが無効なら何もしない
		if (!enabled)
		{
			return;
		}

		TabDesc desc;
		// Kinds with no entry, such as COUNT or any negative value, fail the lookup, so the click
		// does nothing.
		if (m_sceneTabDescs.TryGetValue((TabKind)tab_kind, out desc))
		{
			Sound.PlayDecideSE();

			//フルーリーログコール
			BellevoFlurryManager.FlurryLogEventShopSubMenu(tab_kind);
			SceneChanger.Instance.SceneChange(desc.m_sceneName, true);
		}
	}

	/// <summary>
	/// 遷移先シーンと, そのシーンで表示するタブの種類
	/// </summary>
	private class TabDesc
	{
		public SceneName m_sceneName;
		public List<TabKind> m_activeTabKinds;

		public TabDesc(SceneName sceneName, List<TabKind> activeTabKinds)
		{
			m_sceneName = sceneName;
			m_activeTabKinds = activeTabKinds;
		}
	}

	//-------------------------------------------------------------------------------
	//数フレーム待ってからバッジオブジェクトにテキストを設定して表示する
	//【補足】
	//タブの配置直後に表示するとバッジが正しく表示されない場合があるので、
	//数フレーム分のタイムラグを持たせている。
	private IEnumerator startShowBadge(FooterSubMenuBadge badge, string text_id)
	{
		// Each yield return 0 waits one frame, so the badge appears after 10 frames.
		for (int i = 0; i < BADGE_SHOW_DELAY_FRAME; ++i)
		{
			yield return 0;
		}
		
		// ローカライズしたテキストを設定するのでここで文字列化する
		badge.Show(TextDataManager.Change(text_id));
	}

	//-------------------------------------------------------------------------------
	//有効なキャンペーン情報を取得する
	private bool getValidCampaignBadge(TabKind tab_kind, out string text_id)
	{
		// For the SHOP tab the checks run in priority order: level limit, then time limit, then
		// quantity limit, then the sale campaign. The first match sets the text.
		text_id = null;

		// ショップ内タブ分岐
		if (tab_kind == TabKind.SHOP)
		{
			// 各種期間制限フラグを過程していく
			if (ShopItemDataManager.IsLimitLevel())
			{
				text_id = "MSG_BADGE_LIMITED_LV";
			}
			else if (ShopItemDataManager.IsLimitTime())
			{
				text_id = "MSG_BADGE_B_LIMIT";
			}
			else if (ShopItemDataManager.IsLimitNumber())
			{
				text_id = "MSG_BADGE_LIMITED_QUANTITY";
			}
			else
			{
				// セール中はセールバッジを表示する
				int CAMPAIGN_TYPE_SHOP_SALE = GameConstantDataManager.Get("CAMPAIGN_TYPE_SHOP_SALE").intValue;
				CampaignSchedulesData res = CampaignSchedulesDataManager.GetSchduleData(CAMPAIGN_TYPE_SHOP_SALE);
				if(res != null)
				{
					text_id = "MSG_SCOUT_MENU_T_003";
				}
			}
		}
		else if (tab_kind == TabKind.EXCHANGE_MEDAL)
		{
			if (ExchangeMedalDataManager.IsNewProductExists())
			{
				text_id = "MSG_BADGE_B_NEW";
			}
		}
		else if(tab_kind == TabKind.EXCHANGE_TICKET)
		{
			if(ExchangeTicketsDataManager.IsNewProductExists())
			{
				text_id = "MSG_BADGE_B_NEW";
			}
		}

		// null以外はバッジ表示
		return text_id != null;
	}

	//-------------------------------------------------------------------------------
	//メダル交換所のマスターロードを毎回やって不具合が起きているのでシーン展開時に取ってくる
	//【補足】
	//メダル交換所画面以外のオートプレイが動作しなくなった不具合対応
	private void loadExchangeMasters()
	{
		// Loads each master only when it is not already set up, so one that is already loaded is
		// not loaded again.
		if (!DataBase.ManagerBase<ExchangeMedalDataManager, ExchangeMedalData>.IsSetup())
		{
			DataBase.ManagerBase<ExchangeMedalDataManager, ExchangeMedalData>.Instance.Load();
		}
		if (!DataBase.ManagerBase<ExchangeTicketsDataManager, ExchangeTicketsData>.IsSetup())
		{
			DataBase.ManagerBase<ExchangeTicketsDataManager, ExchangeTicketsData>.Instance.Load();
		}
	}
	private void clearExchangeMasters()
	{
		if (DataBase.ManagerBase<ExchangeMedalDataManager, ExchangeMedalData>.IsSetup())
		{
			DataBase.ManagerBase<ExchangeMedalDataManager, ExchangeMedalData>.Instance.Reset();
		}
		if (DataBase.ManagerBase<ExchangeTicketsDataManager, ExchangeTicketsData>.IsSetup())
		{
			DataBase.ManagerBase<ExchangeTicketsDataManager, ExchangeTicketsData>.Instance.Reset();
		}
	}

	//-------------------------------------------------------------------------------
	//引数に応じて有効/無効のコンポーネントをセットする
	//単純に有効/無効をセットすると事前に無効になっているオブジェクトも有効になってしまうので、
	//対象のオブジェクトが持ってるボタンコンポーネントを対象に有効/無効を切り替えている
	public void setLock(bool setEnable)
	{
		// Disabling the component makes OnClickSceneTab ignore clicks until setLock(true) is
		// called.
		this.enabled = setEnable;

		for (int i = 0; i < eTabObjects.Length; ++i)
		{
			// Assumes every tab object has a ButtonFilter in its children (a tab Start deactivated too).
			ButtonFilter button = eTabObjects[i].GetComponentInChildren<ButtonFilter>(true);
			button.enabled = setEnable;
		}
	}
}
