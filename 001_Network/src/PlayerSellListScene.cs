using UnityEngine;

/// <summary>
/// Hosts PlayerSellList and runs the states IN, WAIT and OUT; once OUT it does nothing until the
/// next init.
/// </summary>
public class PlayerSellListScene : SceneBaseInMenuCommon
{
	public	PlayerSellList	ePlayerList;
	public	DragBase		eDragObj;

	/// <summary>
	/// Values are stored as ints in PlayerSellList.m_nextScene, so they must stay in step with
	/// those casts.
	/// </summary>
	public enum Next
	{
		INVALID = -1,

		// デフォルトシーン遷移.
		DEFAULT = 0,

		SELL_CLUB_HOUSE = 1,
	}

	private	State	m_state = State.IN;
	private	enum State
	{
		IN,
		WAIT,
		OUT,
	}

	/// <summary>
	/// Awakens this instance.
	/// </summary>
	public void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.PLAYER_SELL_LIST,this);
		// The scene registers itself and starts inactive; SceneChanger activates it and calls
		// init.
		ActivateScene(false, false);
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public void Start()
	{
	}

	/// <summary>
	/// Raises the application quit event.
	/// </summary>
	private void OnApplicationQuit()
	{
		Object.Destroy(this);
	}

	/// <summary>
	/// Init this instance.
	/// 初期化.
	/// </summary>
	protected override void init()
	{
		DialogManager.mInstance.DestroyDialog(DialogManager.CallType.ShopList);

		GameStateManager.GetInstance().SetLoadingCircle(true);

		base.init();

		// 他シーンからの遷移時、新ヘッダー・フッター再生成が必要かどうかチェックする.
		MenuCommon.Instance.ChangeMenuType( MenuCommon.MENU_TYPE.OTHER_NOFOOTER );
		// Back to IN so the next Update runs ProcIn and initialises the list again.
		m_state	= State.IN;
	}

	/// <summary>
	/// Updates this instance.
	/// </summary>
	public void Update ()
	{
		switch( m_state )
		{
		case State.IN:
			ProcIn();
			break;

		case State.WAIT:
			ProcWait();
			break;

		case State.OUT:
				break;
		}
	}
	/// <summary>
	/// Procs the in.
	/// 前に進む.
	/// </summary>
	private void ProcIn()
	{
		ePlayerList.Init();

		if( eDragObj )
		{
			eDragObj.InitLink();
		}

		m_state	= State.WAIT;
		// The loading circle that init turned on is hidden only after the list setup has started.
		GameStateManager.GetInstance().SetLoadingCircle(false);
	}

	/// <summary>
	/// Procs the wait.
	/// 待機中、終了条件を満たしたら実行.
	/// </summary>
	private void ProcWait()
	{
		// Polled every frame; any unknown value falls through to the previous scene.
		switch(ePlayerList.mNextScene)
		{
			case (int)Next.INVALID:
				BackButtonManager.Instance.BackButtonProc(gameObject);
				return;

			// クラブハウスへ戻る.
			case (int)Next.SELL_CLUB_HOUSE:
				StockyardDataManager.mType = StockyardDataManager.StockyardType.PLAYER_SELL;
				SceneChanger.Instance.SceneChange(SceneChanger.SceneName.STOCKYARD, false);
				break;

			case (int)Next.DEFAULT:
			default:
			{
				SceneChanger.Instance.GotoPrevScene(false);
				break;
			}
		}
		// Set to OUT so the transition is requested only once.
		m_state = State.OUT;
		
		BackButtonManager.Instance.BackButtonProc(gameObject);
	}
}
