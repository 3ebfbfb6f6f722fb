using UnityEngine;
using System.Collections.Generic;
using static SimpleTutorial.Define;

/// <summary>
/// Pages through the tutorial entries of one group. The Next button is shown on every page but the
/// last, and OK on the last.
/// </summary>
public class SimpleTutorialDialog : Dialog {

	/// <summary>
	/// Dialog_SimpleTutorial result.
	/// </summary>
	public enum Result
	{
		NONE = -1,
		OK,
		KIND,
	}

	[SerializeField]
	private GameObject					e_nextButton;		// next button
	[SerializeField]
	private UnityEngine.UI.Text			e_nextButtonText;	// next button text
	[SerializeField]
	private GameObject					e_okButton;			// ok button
	[SerializeField]
	private UnityEngine.UI.Text			e_okButtonText;		// ok button text
	[SerializeField]
	private UnityEngine.UI.RawImage		e_simpleTutorialImage;	// image
	[SerializeField]
	private UnityEngine.UI.Text			e_simpleTutorialText;	// text
	[SerializeField]
	private UnityEngine.UI.Text			e_pageText;			// page text

	private List<SimpleTutorialsData>		m_simpleTutorialsDataList;	// SimpleTutorialsData list
	private int								m_pageNum = 0;				// page num

	private Result							m_result = Result.NONE;		// Result

	/// <summary>
	/// Init.
	/// </summary>
	public override void Start()
	{
		base.Start();

		// localposを初期値（画面中心）へ
		Vector3	pos = transform.localPosition;
		pos.x = 0.0f;
		pos.y = 0.0f;
		transform.localPosition = pos;
	}

	private void Update()
	{
		// The device back button works like the visible button: it goes to the next page, or gives
		// OK on the last page.
		BackButtonManager.Instance.BackButtonProc( gameObject, NextPage );
	}

	/// <summary>
	/// Init accoding to the data.
	/// </summary>
	/// <param name="simple_tutorial_group">Tutorial_Group.</param>
	public void Init( SimpleTutorialGroup simple_tutorial_group )
	{
		// Clearing the result allows input again when the dialog is reused.
		m_result = Result.NONE;

		if(		e_nextButton != null
			&&	e_nextButton.activeSelf	)
		{
			e_nextButton.SetActive( false );
		}
		if( e_nextButtonText != null )
		{
			e_nextButtonText.text = TextDataManager.Change( "MSG_COMMON_B_NEXT" );
		}
		if(		e_okButton != null
			&&	!e_okButton.activeSelf	)
		{
			e_okButton.SetActive( true );
		}
		if( e_okButtonText != null )
		{
			e_okButtonText.text = TextDataManager.Change( "MSG_COMMON_B_OK" );
		}


		m_pageNum = 0;
		m_simpleTutorialsDataList = SimpleTutorialsDataManager.GetSimpleTutorialsDataGroup( simple_tutorial_group );
		// With no data the page is not built. Enter then closes the dialog with NONE.
		if( !isValidData() ) return;

		initPage();
	}

	/// <summary>
	/// Init 
	/// </summary>
	private void initPage()
	{
		if( !isValidData() )
		{
			close();
			return;
		}

		// A page index out of range, or a null entry, closes the dialog instead of throwing.
		if(		m_pageNum < 0
			||	m_pageNum >= m_simpleTutorialsDataList.Count
			||	m_simpleTutorialsDataList[m_pageNum] == null )
		{
			close();
			return;
		}

		SimpleTutorialsData simple_tutorials_data = m_simpleTutorialsDataList[m_pageNum];


		if( isLastPage() )
		{
			if(		e_nextButton != null
				&&	e_nextButton.activeSelf	)
			{
				e_nextButton.SetActive( false );
			}
			if(		e_okButton != null
				&&	!e_okButton.activeSelf	)
			{
				e_okButton.SetActive( true );
			}
		}
		else
		{
			if(		e_nextButton != null
				&&	!e_nextButton.activeSelf	)
			{
				e_nextButton.SetActive( true );
			}
			if(		e_okButton != null
				&&	e_okButton.activeSelf	)
			{
				e_okButton.SetActive( false );
			}
		}


		initSimpleTutorialImage( simple_tutorials_data );
		if( e_simpleTutorialText != null )
		{
			e_simpleTutorialText.text = StringUtil.Format( TextDataManager.Change( "MSG_SIMPLETUTORIAL_T_TEXT" ), simple_tutorials_data.text );
		}

		if( e_pageText != null )
		{
			// Shown 1-based, e.g. index 0 of 3 entries gives page 1 of 3.
			e_pageText.text = StringUtil.Format( TextDataManager.Change( "MSG_SIMPLETUTORIAL_T_PAGE" ), m_pageNum+1, m_simpleTutorialsDataList.Count );
		}
	}

	/// <summary>
	/// Init Image
	/// </summary>
	/// <param name="simple_tutorials_data">User_Tutorial_Data.</param>
	private void initSimpleTutorialImage( SimpleTutorialsData simple_tutorials_data )
	{
		if( simple_tutorials_data == null ) return;

		// The image is hidden before loading, so a page without a texture shows no image from an
		// earlier page.
		e_simpleTutorialImage.gameObject.SetActive( false );
		Texture	image_texture = simple_tutorials_data.LoadIcon();
		if( image_texture == null ) return;

		e_simpleTutorialImage.texture = image_texture;
		e_simpleTutorialImage.gameObject.SetActive( true );
	}


	/// <summary>
	/// Enter Dialog.
	/// </summary>
	public override void Enter()
	{
		base.Enter();

		if( !isValidData() )
		{
			close();
			return;
		}
	}


	/// <summary>
	/// Dialogを閉じます
	/// </summary>
	private void close()
	{
		setResult( Result.NONE );
	}

	/// <summary>
	/// Check m_simpleTutorialsDataList is valid data (not null and Count is more than 0)
	/// </summary>
	/// <returns>true : valid data</returns>
	private bool isValidData()
	{
		if( m_simpleTutorialsDataList == null || m_simpleTutorialsDataList.Count <= 0 ) return false;

		return true;
	}
	/// <summary>
	/// Check it is last page
	/// </summary>
	/// <returns><c>true</c> if is last page; otherwise, <c>false</c>.</returns>
	private bool isLastPage()
	{
		// A null list counts as the last page, so NextPage goes to OK.
		if( m_simpleTutorialsDataList == null ) return true;

		if( m_pageNum + 1 >= m_simpleTutorialsDataList.Count ) return true;

		return false;
	}

	private void NextPage()
	{
		if( isLastPage() ) OnClickButtonOK();
		else OnClickButtonNext();
	}

	/// <summary>
	/// on click next button
	/// </summary>
	public void OnClickButtonNext()
	{
		// Input is ignored once a result has been set.
		if( m_result != Result.NONE ) return;

		if( !isLastPage() ) m_pageNum++;
		initPage();
		Sound.PlayDecideSE();
	}

	/// <summary>
	/// on click ok button
	/// </summary>
	public void OnClickButtonOK()
	{
		if( m_result != Result.NONE ) return;

		Sound.PlayDecideSE();
		setResult( Result.OK );
	}

	/// <summary>
	/// Set Result
	/// </summary>
	/// <param name="result">Result.</param>
	private void setResult( Result result )
	{
		m_result = result;
		// The enum value is passed as the int result. NONE is -1.
		Finish( (int)result );
	}
}
