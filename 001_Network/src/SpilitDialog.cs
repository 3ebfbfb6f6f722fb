/*
 * A dialog for using a limit-break item on an owned footballer. Show loads the prefab from
 * Resources, instantiates it and fills it through setUp. The positive button sends a
 * MessageUseItemLimitBreak request; on success its callback stores the returned footballer, uses
 * one item, runs the caller's callback and destroys the dialog. While the dialog is open it is
 * registered with BackButtonManager, and a coroutine started in Start hands exit to BackButtonProc
 * one frame later.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SpilitDialog : MonoBehaviour {

	private static readonly string SPILIT_DIALOG_RESOURCES_PATH = "Common/Player/Window/SpilitDialog";

	public Camera		eDialogCamera;
	public Image[]		eLimitBreakImages			= new Image[0];
	public Button		ePositiveButton;
	public GameObject	ePositiveButtonDisableMask;
	public RawImage		eSpilitIcon;
	public Text			eSpilitName;
	public Text			eStockCount;

	private OwnedFootballerData				m_playerData;
	private ItemData						m_spilitItemData;
	public  Action<OwnedFootballerData, Camera>	m_limitBreakedCallback;

	private void Awake()
	{
		this.registerBackButton();
		// Every limit-break image starts hidden; setUp then shows the first limit_break of them.
		foreach ( Image limitBreakImage in this.eLimitBreakImages ) limitBreakImage.gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		this.releaseBackButton();
	}

	private void Start()
	{
		this.pollingBackButton();
	}

	public static void Show ( OwnedFootballerData player_data, ItemData spilit_imte_data, Action<OwnedFootballerData, Camera> limit_breaked_callback ) {
		// Returns without creating a dialog on null data or a non-positive footballer id.
		if ( (player_data == null) || (spilit_imte_data == null) ) return;
		if ( player_data.id <= 0 ) return;

		GameObject prefab = Resources.Load(SPILIT_DIALOG_RESOURCES_PATH) as GameObject;
		GameObject gameObject = GameObject.Instantiate(prefab);

		SpilitDialog spilitDialog = gameObject.GetComponent<SpilitDialog>();
		spilitDialog.setUp(player_data, spilit_imte_data, limit_breaked_callback);

		return;		
	}

	public static void Dismiss () {
		// Destroys the first SpilitDialog found, if there is one.
		SpilitDialog spilitDialog = FindObjectOfType<SpilitDialog>();
		if ( spilitDialog != null ) GameObject.Destroy(spilitDialog.gameObject);
	}

	public void OnPositiveButtonClicked () {
		Sound.PlayDecideSE();
		new Network.MessageUseItemLimitBreak(
			message =>
			{
				// The callback returns isSuccess, and false for a null message.
				if ( message == null ) return(false);
				Network.MessageUseItemLimitBreak use_item_limit_break = (Network.MessageUseItemLimitBreak)message;
				if ( use_item_limit_break.isSuccess )
				{
					m_playerData = use_item_limit_break.mOwnedFootballer;
					// A footballer found in the stockyard is updated there; otherwise the owned
					// data in the game state is overwritten.
					if ( StockyardDataManager.mInstance.Get(this.m_playerData.id) != null ) StockyardDataManager.mInstance.Add(this.m_playerData);
					else GameStateManager.OverwriteOwnedFootballerData(this.m_playerData);
					GameStateManager.DecItemStack(this.m_spilitItemData.id, 1);
					// The back button is released before the caller's callback runs, and the
					// dialog exits after it.
					this.releaseBackButton();
					if ( this.m_limitBreakedCallback != null ) this.m_limitBreakedCallback(this.m_playerData, this.eDialogCamera);
					this.exit();
				}
				return(use_item_limit_break.isSuccess);
			},
			(int)this.m_playerData.id, this.m_spilitItemData.id
		).Send();
		return;
	}

	public void OnNegativeButtonClicked () {
		this.OnCloseButtonClicked();
		return;
	}

	public void OnCloseButtonClicked () {
		Sound.PlayCancelSE();
		this.exit();
		return;
	}

	private void setUp(OwnedFootballerData player_data, ItemData spilit_imte_data, Action<OwnedFootballerData, Camera> limit_breaked_callback)
	{
		this.m_playerData				= player_data;
		this.m_spilitItemData			= spilit_imte_data;
		this.m_limitBreakedCallback		= limit_breaked_callback;

		this.eSpilitName.text = string.Format(TextDataManager.Change("MSG_SPILIT_DIALOG_T_NAME"), spilit_imte_data.name);

		this.eSpilitIcon.texture = spilit_imte_data.LoadIcon();

		int limitBreakCount = player_data.limit_break;
		// Images are shown only when the count is between 0 and the image count. For example,
		// limit_break 2 with four images lights the first two; 5 with four images lights none.
		if ( (limitBreakCount >= 0) && (limitBreakCount <= this.eLimitBreakImages.Length) ) {
			for ( int i = 0; i < limitBreakCount; i++ ) {
				this.eLimitBreakImages[i].gameObject.SetActive(true);
			}
		}

		int haveStackCount = GameStateManager.HaveItemStack(spilit_imte_data.id);

		// The button is enabled only if the footballer is not traded, at least one item is held,
		// and the count is below the configured limit.
		bool isEnable = ! player_data.IsTrade();
		if ( (haveStackCount <= 0) || (limitBreakCount >= GameConstantDataManager.Get("LIMIT_BREAK_LIMIT_NUMBER").intValue) ) isEnable = false;

		this.ePositiveButton.interactable = isEnable;
		this.ePositiveButtonDisableMask.SetActive(! isEnable);

		string msg_template_key = (isEnable ? "MSG_SPILIT_DIALOG_T_STOCK_DEC" : "MSG_SPILIT_DIALOG_T_STOCK");
		// Passes the current stock and the stock after use, for example 3 and 2; which values
		// appear depends on the chosen template.
		this.eStockCount.text = string.Format(TextDataManager.Change(msg_template_key), (haveStackCount), (haveStackCount - 1));

		return;
	}

	private void exit()
	{
		// Unloads the icon texture that LoadIcon loaded before the object is destroyed.
		if ( this.eSpilitIcon.texture != null ) {
			Resources.UnloadAsset(this.eSpilitIcon.texture);
			this.eSpilitIcon.texture = null;
		}

		GameObject.Destroy(this.gameObject);
		return;
	}

	/// <summary>
	/// BackButtonManager に登録する.
	/// </summary>
	private void registerBackButton()
	{
		BackButtonManager.Instance.AddList(this.gameObject, false);
		return;
	}

	/// <summary>
	/// BackButtonManager に登録していた情報を削除する.
	/// </summary>
	private void releaseBackButton()
	{
		BackButtonManager.Instance.DeleteList(this.gameObject);

		// Stopping all coroutines also ends the back-button polling coroutine.
		base.StopAllCoroutines();

		return;
	}

	/// <summary>
	/// 戻るボタンを監視するコルーチンの起動する.
	/// </summary>
	private void pollingBackButton()
	{
		// Stops earlier coroutines so that only one polling coroutine runs.
		base.StopAllCoroutines();
		base.StartCoroutine( coPollingBackButton() );
		return;
	}

	/// <summary>
	/// 戻るボタンを監視するコルーチン
	/// </summary>
	/// <returns>The enumerator.</returns>
	private IEnumerator coPollingBackButton()
	{
		// Waits one frame before handing exit to BackButtonProc.
		yield return null;
		BackButtonManager.Instance.BackButtonProc(this.gameObject, this.exit);
		yield break;
	}
}
