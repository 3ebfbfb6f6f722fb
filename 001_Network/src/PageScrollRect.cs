/*
 * Turns a ScrollRect into a pager that snaps its content to whole pages. At the start of a drag it
 * records the content position and the time, and at the end of the drag it decides whether to move
 * one page left or right. movePage then tweens the content to -ePageWith × page index with iTween
 * and refreshes the indicator icons. GoToRight and GoToLeft step one page and play a sound, and
 * AdjustPageSettingsFromScreenWidth lays out the content and pages from this rect's width. The
 * current page starts at index 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//  ページスクロールしか使わないようなので、他は機能しないスクロールリクトになってます
public class PageScrollRect : ScrollRect
{
	/// <summary>
	/// This is the current page index, kept within 0 to ePageNum - 1 by every change below.
	/// </summary>
	private int mLookWindow = 1;

	private Vector3 mDragBeginPos;

	public float eFlickTime = 0.2f;

	private float mStartTime;

	private void Start()
	{

		// The icons are only refreshed when there is one icon per page.
		if( ePageNum != ePageIconOn.Length )
		{
			return;
		}

		SetLookPageIcon();
	}

	public void AdjustPageSettingsFromScreenWidth()
	{
		if( ePageNum <= 0 )
		{
			return;
		}

		if( ePageContents == null )
		{
			return;
		}

		RectTransform myRectTransform = this.transform.GetComponent<RectTransform>();
		float myWidth = myRectTransform.sizeDelta.x;
		ePageWith = myWidth;

		RectTransform contentRectTransform = this.content.GetComponent<RectTransform>();
		contentRectTransform.sizeDelta = new Vector2( myWidth * ePageNum, contentRectTransform.sizeDelta.y );

		// For a width of 720 and 3 pages, the content is 2160 wide and startOffset is -(2160 -
		// 720) / 2 = -720, which puts the pages at -720, 0 and 720.
		float startOffset = ( contentRectTransform.sizeDelta.x - myWidth ) / 2 * -1;
		contentRectTransform.anchoredPosition = new Vector2( startOffset, contentRectTransform.anchoredPosition.y );
		contentRectTransform.localPosition = new Vector2( startOffset, contentRectTransform.localPosition.y );



		for( int i = 0; i < ePageContents.Length; ++i)
		{
			GameObject pageContent = ePageContents[ i ];

			RectTransform pageRectTransform = pageContent.GetComponent<RectTransform>();

			float offset = startOffset + ( myWidth ) * i;
			pageRectTransform.anchoredPosition = new Vector2( offset, pageRectTransform.anchoredPosition.y );
		}
	}

	public void InitLockWindow()
	{
		mLookWindow = 1;
		// A move time of 0 snaps straight back to page 1.
		movePage( 0f );
	}

	public override void OnBeginDrag( PointerEventData eventData )
	{

		mDragBeginPos = this.content.localPosition;

		base.OnBeginDrag( eventData );

		//	開始時間を保存
		mStartTime = Time.realtimeSinceStartup;

	}

	public override void OnEndDrag( PointerEventData eventData )
	{
		Vector3 contentPos = this.content.localPosition;

		float dx = contentPos.x - mDragBeginPos.x;


		float endTime = Time.realtimeSinceStartup;

		//	フリック
		if( System.Math.Abs( dx ) > ePageWith / ePageNum ||
			( System.Math.Abs( dx ) > ( ePageWith / 6 ) && ( endTime - mStartTime ) < eFlickTime ) )
		{
			if( dx > 0f )
			{
				if( mLookWindow > 0 )
				{
					mLookWindow--;
				}
			}
			else if( mLookWindow < ePageNum - 1 )
			{
				mLookWindow++;
			}
		}

		// The snap runs even when the page does not change, so a short drag springs back to the
		// current page.
		movePage( eMoveTime );

		base.OnEndDrag( eventData );
	}

	private void movePage( float moveTime )
	{
		Vector3 temp = this.content.gameObject.transform.localPosition;

		// The target x is the page stride times the index, so page 1 at a width of 720 goes to
		// -720.
		Vector3 movePos = new Vector3( -ePageWith * mLookWindow, temp.y, temp.z );
		iTween.MoveTo( this.content.gameObject, iTween.Hash("position", movePos, "time", moveTime, "easeType", iTween.EaseType.easeOutQuad,"islocal",true) );

		SetLookPageIcon();
	}

	private void SetLookPageIcon()
	{
		// Only the icon whose index matches the current page is active, and none is active if the
		// index is past the end of the icon list.
		for( int i = 0; i < ePageIconOn.Length; ++i )
		{
			if( i == mLookWindow )
			{
				ePageIconOn[ i ].SetActive( true );

			}
			else
			{
				ePageIconOn[ i ].SetActive( false );
			}
		}
	}


	/// <summary>
	/// This is the page stride used by the drag thresholds and movePage, and it is set from the
	/// rect's width by AdjustPageSettingsFromScreenWidth.
	/// </summary>
	public float ePageWith;
	public int ePageNum;
	public GameObject[]	ePageIconOn;
	public float eMoveTime;

	public GameObject[] ePageContents;

	public int GetCurrentPage()
	{
		return mLookWindow;
	}

	public void GoToRight()
	{
		if( mLookWindow < ePageNum - 1 )
		{
			mLookWindow++;

			movePage( eMoveTime );

			if(Sound.mIsSoundLoad)
			{
				Sound.PlayDecideSE();
			}
		}
	}
	public void GoToLeft()
	{
		if( mLookWindow > 0 )
		{
			mLookWindow--;

			movePage( eMoveTime );

			if(Sound.mIsSoundLoad)
			{
				Sound.PlayDecideSE();
			}
		}
	}
}
