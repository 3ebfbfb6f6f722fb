/*
 * A dialog that lists mission award rows in a scrolling panel and closes with an Ok or Close
 * result. AddParam instantiates ePanelPrefab and fills it through MissionAwardPanel.SetParam.
 * AddObject then stacks each row below the previous one and grows the content height. Update moves
 * the state from In to Normal after one frame, and only in Normal do the button handlers and the
 * back-button callback accept input. SetResult switches the state to Out, so the next Update calls
 * Finish with the stored result.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MissionAwardDialog : Dialog
{
	private float mOneObjectHeight;

	public GameObject	eButtonOk;
	public GameObject	eButtonClose;

	public GameObject	ePanelPrefab;
	public GameObject	eContentsPanel;
	public ScrollRect	eScroll;
	public Scrollbar	eScrollbar;

	public enum ButtonType
	{
		SystemNotSet	= -1,
		Ok = 0,		// ぉKのみ
		OkClose,	// ぉKとX表示
		Kind,		// ぉKorXor指定してねalert
	};

	public enum Result
	{
		Ok	= 0,
		Close,
		Kind,
	};

	private enum Status
	{
		None	= 0,
		In		,		// 開始演出しているところ
		Normal	,		// 演出していないところ
		Out		,		// 終了
	}
	private ButtonType	buttonType	= ButtonType.SystemNotSet;
	private int mResult;
	private float totalHeight;
	private Status state;

	private List< GameObject > objectList = new List<GameObject>();


	///////////////////////////////////////////
	public override void Start()
	{
		base.Start();

		Vector3 pos			= this.transform.localPosition;
		pos.x				= 0.0f;
		pos.y				= 0.0f;
		this.transform.localPosition = pos;

		state = Status.In;
		if (eButtonClose != null)
		{
			eButtonClose.SetActive (false);
		}
	}

	public void AddParam( MissionAwardPanel.MISSION_PARAM param )
	{
		GameObject obj = AddObjectPrefab( ePanelPrefab );

		MissionAwardPanel panel = obj.GetComponent<MissionAwardPanel>();
		panel.SetParam( param );
	}

	void Update()
	{
		switch( state )
		{
		case Status.None:	break;
		// In lasts exactly one Update, so clicks in that frame are dropped by the state checks in
		// the handlers.
		case Status.In:		state = Status.Normal;	break;
		// The back button acts as Ok only for an Ok-only dialog. buttonType starts as
		// SystemNotSet, so the default Close branch applies unless it is changed.
		case Status.Normal:	BackButtonManager.Instance.BackButtonProc(this.gameObject, delegate()
				{
					switch( buttonType )
					{
					case MissionAwardDialog.ButtonType.Ok:			OnButtonClickOk();break;	// Okボタン一つだけのdialog
					default:		OnButtonClickClose();break;	// それ以外はCloseボタン扱い
					}
				});

							break;
		case Status.Out:	Finish( mResult );		break;
		}
	}

	private GameObject GetButton( Result idnt )
	{
		switch( idnt )
		{
		case Result.Ok:				return eButtonOk;
		case Result.Close:			return eButtonClose;
		}
		// Result.Kind has no button, so asking for it throws.
		throw new System.Exception( "wrong button idnt="+idnt );
	}

	private void SetResult( int result )
	{
		mResult	= result;
		state	= Status.Out;
	}

	////////////////////////////////////////////////////////////
	public void OnButtonClickOk()
	{
		if( state != Status.Normal )
			return;
		// The values 0 and 1 match Result.Ok and Result.Close.
		SetResult( 0 ); 
		
		Sound.PlayDecideSE();
	}

	public void OnButtonClickClose()
	{
		if( state != Status.Normal )
			return;
		SetResult( 1 );
		
		Sound.PlayCancelSE();
	}


	public void SetButtonLabel( Result idnt, string label )
	{
		GameObject			button	= GetButton( idnt );

		Button				b	= button.transform.GetComponent<Button>();
		Text	t		= b.GetComponentInChildren<Text>();

		t.text	= label;
	}

	// prefab化されたオブジェクトを追加する
	public GameObject AddObjectPrefab( GameObject prefab )
	{
		GameObject obj = Instantiate( prefab );

		AddObject( obj );

		return obj;
	}

	public void AddObject( GameObject obj )
	{
		RectTransform rectTransform = eContentsPanel.GetComponent<RectTransform>();

		// 親子関係を設定
		// 普通にSetParentするとscaleの値が変わってしまうので
		// SetParentする前の値に戻す
		Vector3 parentScale = obj.transform.localScale;
		obj.transform.SetParent( eContentsPanel.transform );
		obj.transform.localScale = parentScale;

		objectList.Add( obj );
		// Each row's own height advances totalHeight, so rows of differing height still stack
		// without overlap; this field only keeps the latest height.
		mOneObjectHeight = obj.GetComponent<RectTransform>().rect.height;

		// 要素一こ一こ中央に配置する
		float posX = 0;
		RectTransform rt = obj.GetComponent<RectTransform>();
		// Rows are placed downward from the top, so with 100-unit rows the third sits at y = -200.
		rt.localPosition = new Vector2( posX, -totalHeight );

		totalHeight += mOneObjectHeight;
		// The content takes this dialog's width and the summed row height, which gives the
		// ScrollRect its scroll range.
		rectTransform.sizeDelta = new Vector2( GetComponent<RectTransform>().sizeDelta.x, totalHeight );

		// スクロール表示に変更
		if ( objectList.Count <= 4 )
		{
			eScroll.vertical = false;
			eScrollbar.gameObject.SetActive( false );
		}
		else
		{
			eScroll.vertical = true;
			eScroll.verticalNormalizedPosition = 1;
			eScrollbar.gameObject.SetActive( true );
		}
	}
}
