using UnityEngine;

/// <summary>
/// ダイアログ 基底クラス
/// </summary>
[AddComponentMenu("GUI/Misc/Dialog")]
public class Dialog : MonoBehaviour
{
	/// <summary>
	/// Call type.
	/// </summary>
	public DialogManager.CallType CallType
	{
		get
		{
			return m_callType;
		}
		set
		{
			m_callType = value;
		}
	}

	/// <summary>
	/// Enter関数.
	/// </summary>
	public virtual void Enter(){}

	/// <summary>
	/// Start関数.
	/// </summary>
	public virtual void Start()
	{
		// Registers with the back-button manager on start. Finish removes the entry only when the
		// dialog closes.
		BackButtonManager.Instance.AddList(gameObject, false);
	}

	/// <summary>
	/// Finish関数.
	/// </summary>
	/// <param name="result">Result.</param>
	protected virtual void Finish(int result)
	{
		// The callback runs before any destroy, so it can still read from the dialog.
		if ( m_callback != null ) {
			m_callback( this, result );
		}

		// When the close flag is false, the dialog stays alive and registered, and BaseDialog
		// returns it to Normal for reuse.
		if (mIsClose)
		{
			BackButtonManager.Instance.DeleteList(gameObject);
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// コールバック
	/// </summary>
	public delegate void Callback( Dialog dialog, int result );

	/// <summary>
	/// コールバックの result (BaseDialog.Result と同じ値)
	/// </summary>
	public enum SELECT_BUTTON
	{
		OK = BaseDialog.Result.Ok,
		YES = BaseDialog.Result.Yes,
		NO = BaseDialog.Result.No,
		CLOSE = BaseDialog.Result.Close,
	}

	/// <summary>
	/// コールバック設定
	/// </summary>
	public void SetCallback( Dialog.Callback callback )
	{
		m_callback = callback;
	}

	/// <summary>
	/// Close設定
	/// </summary>
	public void SetClose(bool is_close)
	{
		mIsClose = is_close;
	}

	public bool GetClose()
	{
		return mIsClose;
	}
	
	/// <summary>
	/// 結果コールバック
	/// </summary>
	private Dialog.Callback		m_callback;
	/// <summary>
	/// 呼び出し種別
	/// </summary>
	private DialogManager.CallType	m_callType;
	/// <summary>
	/// Close
	/// </summary>
	private bool mIsClose = true;
}
