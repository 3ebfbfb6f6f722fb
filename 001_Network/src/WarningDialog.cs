/*
 * Warning dialog with yes and cancel buttons over a scrollable message. SetParameterWarning fills
 * the labels and message and clears the result. The first button press or back-button close then
 * reports its Result value through Finish, and later presses are ignored until the dialog is set
 * up again.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningDialog : Dialog
{
	public enum Result
	{
		/// <summary>
		/// NONE marks that no choice has been made; the other values are passed to Finish as
		/// integers, e.g. YES as 1.
		/// </summary>
		NONE = -1,
		CLOSE,
		YES,
		CANCEL,
		KIND,
	}

	[SerializeField]
	private Text e_yesButtonText;

	[SerializeField]
	private Text e_cancelButtonText;

	[SerializeField]
	private Text e_warningText;

	[SerializeField]
	private ScrollRect e_scrollRect;

	private Result m_result = Result.NONE;

	public override void Start()
	{
		base.Start();

		Vector3 pos = this.transform.localPosition;
		pos.x = 0;
		pos.y = 0;
		this.transform.localPosition = pos;
	}
	
	void Update()
	{ 
		BackButtonManager.Instance.BackButtonProc( gameObject, OnClickButtonClose );
	}

	public void SetParameterWarning( string message )
	{
		m_result = Result.NONE;

		if ( e_yesButtonText != null )
		{
			e_yesButtonText.text = TextDataManager.Change( "MSG_COMMON_B_YES" );
		}

		if ( e_cancelButtonText != null )
		{
			e_cancelButtonText.text = TextDataManager.Change( "MSG_COMMON_B_CANCEL" );
		}

		if ( e_warningText != null )
		{
			e_warningText.text = message;
		}

		if ( e_scrollRect != null )
		{
			// 1 shows the start of the message.
			e_scrollRect.verticalNormalizedPosition = 1;
		}
	}

	public void OnClickButtonClose()
	{
		if ( m_result != Result.NONE ) return;
		Sound.PlayCancelSE();
		setResult( Result.CLOSE );
	}

	public void OnClickButtonYes()
	{
		if ( m_result != Result.NONE ) return;
		Sound.PlayDecideSE();
		setResult( Result.YES );
	}

	public void OnClickButtonCancel()
	{
		if ( m_result != Result.NONE ) return;
		Sound.PlayCancelSE();
		setResult( Result.CANCEL );
	}

	private void setResult( Result result )
	{
		m_result = result;
		base.Finish( ( int ) result );
	}
}
