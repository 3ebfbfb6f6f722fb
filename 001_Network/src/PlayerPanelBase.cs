/*
 * Base for a UI panel bound to a Player. It holds the player, a "Panel" child frame toggled by
 * Disp, and an Animator that plays "Pressed" and "Normal" states. Unity's Awake forwards to a
 * virtual awake so subclasses can extend setup. A clone records its source in mCopyBase, and
 * ExchangeViewPlayer swaps players between two panels, acting on their sources when both are
 * clones. SetPos places the panel at once or moves it with iTween, and either way ends in the
 * registered move-end callback.
 */
using UnityEngine;
using PlayerAvatar;

public class PlayerPanelBase : MonoBehaviour {

	/// <summary>
	/// Duration in seconds of the animated SetPos move.
	/// </summary>
	[RangeAttribute(0.2f, 2f)]
	public static readonly float eMovingTime = 0.7f;

	public enum Category
	{
		Invalid = -1,
		Field,	//フィールドに存在するパネル
		Bench,	//ベンチメンバーに送り込まれているパネル
		Reserve,//控え(未配置)パネル
		ScrollList,//スクロールリスト
		Icon,	//ドラッグ移動パネル
		Drag,//ドラッグ表示パネル
		Role,//ロール設定パネル
		LeaderMultiply,//リーダー（複数）パネル
		LeaderSingle,//リーダー（単体）パネル
	};

	public Category ePanelCategory;	

	
	protected RectTransform m_rectTrans;
	protected GameObject m_framePanel;
	protected Animator m_panelAnimator;
	protected Player m_player = null;

	public Player mPlayer
	{	
		get {return m_player;}	
		set{m_player = value;}

	}
	
	public PlayerPanelBase mCopyBase;
	public bool IsClone()
	{
		return mCopyBase != null && true;
	}
	public PlayerPanelBase GetBase()
	{
		if(IsClone()){
			return mCopyBase;
		}
		return this;
	}
	public virtual PlayerPanelBase Clone()
	{
		GameObject panel = Instantiate(gameObject);
		PlayerPanelBase _panel = panel.GetComponent<PlayerPanelBase>();
		if(_panel != null){
			// The copy points back to this panel, which is how IsClone, GetBase and
			// ExchangeViewPlayer reach the source.
			_panel.mCopyBase = this;
		}
		return _panel;
	}

	void Awake()
	{
		awake();
	}

	void Start()
	{
		// The Animator is looked up in Start, so presses and Disp play no state before Start has
		// run.
		m_panelAnimator = gameObject.GetComponent<Animator>();
	}


	protected virtual void awake()
	{
		m_rectTrans = gameObject.GetComponent<RectTransform>();
		Transform child = this.transform.Find("Panel");
		if(child != null){
			m_framePanel = child.gameObject;
		}
	}

	public virtual void finalize(){
		
	}

	protected virtual void OnDestroy()
	{
		m_rectTrans = null;
		m_framePanel = null;
		m_player = null;
		mCopyBase = null;
	}

	//押された時
	public void OnPointerDown()
	{
		// A panel with no player does not animate when pressed.
		if(m_player == null){ return;}

		if(m_panelAnimator != null) {
			m_panelAnimator.Play("Pressed");
		}
	}

	//ポインターが外れたら
	public void OnPointerExit()
	{
		if(m_panelAnimator != null) {
			m_panelAnimator.Play("Normal");
		}
	}

	/// <summary>
	/// 2枚を交換
	/// </summary>
	/// <param name="_panel">相手パネル</param>
	public virtual void ExchangeViewPlayer(PlayerPanelBase _panel)
	{
		if(_panel == null){
			return;
		}
		// Sources are swapped only when both panels are clones; otherwise the two panels swap
		// their own players.
		if(mCopyBase != null && _panel.mCopyBase != null){
			PlayerPanelBase obj = _panel.mCopyBase;
			Player player = obj.m_player;
			obj.SetPlayer(m_player, Category.Invalid, true);
			mCopyBase.SetPlayer(player, Category.Invalid, true);
		}else{
			Player player = _panel.m_player;
			_panel.SetPlayer(m_player, Category.Invalid, true);
			SetPlayer(player, Category.Invalid, true);
		}
	}


	/// <summary>
	///パネルの表示可否 
	/// </summary>
	/// <param name="_disp">true:表示</param>
	public void Disp(bool _disp)
	{	
		if(m_framePanel != null){
			m_framePanel.SetActive(_disp);

			if(m_panelAnimator != null && _disp)
			{
				m_panelAnimator.Play("Normal");
			}
		}
	}
	/// <summary>
	/// プレイヤーをセットし、カテゴリーを変更し、表示するかどうか
	/// </summary>
	/// <param name="_player">プレイヤー</param>
	/// <param name="_category">カテゴリー</param>
	/// <param name="isDisp">If set to <c>true</c> is disp.</param>
	public virtual void SetPlayer(Player _player,Category _category = Category.Invalid,bool isDisp = true)
	{
		// Invalid keeps the current category, which is why ExchangeViewPlayer passes Invalid:
		// swapped panels keep their categories.
		if(_category != Category.Invalid){
			ePanelCategory = _category;
		}
		m_player = _player;
		if(isDisp)
		{
			// A null player hides the frame.
			Disp((m_player != null && true));
		}
	}

	public virtual void SetPos(Vector2 _pos,bool _anim=false)
	{
		if(!_anim)
		{
			// Any running iTween move is stopped so it cannot carry the panel away from the new
			// position.
			iTween.Stop(gameObject,"move");
			m_rectTrans.localPosition = _pos;
			MoveEnd();
		}
		else
		{
			// On completion iTween calls MoveEnd on this object by name, which runs the move-end
			// callback.
			iTween.MoveTo(gameObject, iTween.Hash("x", _pos.x, "y", _pos.y, "time", eMovingTime,"easeType", iTween.EaseType.easeInOutQuad, "oncomplete", "MoveEnd", "oncompletetarget", gameObject,"islocal",true));
		}
	}

	protected void MoveEnd()
	{
		if(m_moveEnd != null)
		{
			m_moveEnd();
		}
	}

	public delegate void OnMoveEndCallback();
	protected OnMoveEndCallback m_moveEnd = null;
	public void SetMoveEndCallback(OnMoveEndCallback end){
		m_moveEnd = end;
	}

	//要素番号
	public virtual void updateIndexText(bool disp, string text){
	}
	//アクティブにする
	public virtual void setPanelActive(bool active){
	}
}
