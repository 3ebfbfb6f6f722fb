/*
 * Runs the item shop scene. In Awake it registers itself with SceneChanger under ITEM_SHOP and
 * starts hidden. Each init hides the shared menu, sets up the purchase dialog in ITEM mode, and
 * deactivates the buy canvas. Each exit passes the dialog's own cleanup through ExitProc.
 */
using UnityEngine;

public class ItemShopScene : SceneBaseInMenuCommon
{
	//アイテム購入ダイアログ
	public ItemShopDialog eItemShopDialog;


	//購入ダイアログ凍結用
	public GameObject eCanvasBuyItem;
	//---------------------------------------------------------------
	//呼び出し時処理
	protected override void init()
	{
		base.init();
		//メニューを隠す
		MenuCommon.Instance.ChangeMenuType(MenuCommon.MENU_TYPE.OTHER);

		//アイテム購入ダイアログの初期化
		if(eItemShopDialog != null)
		{
			eItemShopDialog.Init(ItemShopDialog.DrawType.ITEM, 0);
		}

		//購入ダイアログを凍結
		if(eCanvasBuyItem!=null)
		{
			// The buy canvas starts inactive on every entry, so a canvas left open on a previous
			// visit does not reappear.
			eCanvasBuyItem.SetActive(false);
		}

	}
	//---------------------------------------------------------------
	//呼び出し終了時処理
	protected override void exit()
	{
		base.exit();
		if(eItemShopDialog!=null)
		{
			eItemShopDialog.ExitProc();
		}
	}


	//---------------------------------------------------------------
	//起動時処理
	private void Awake()
	{
		//シーンリストに登録
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.ITEM_SHOP, this);
		//シーン非表示
		ActivateScene(false, false);
	}

	//実行前処理
	void Start()
	{
	}
}
