/*
 * Drives a single item panel in the coaching list. It stores the panel's list position and item
 * id, and shows a checkmark with a selection-number texture loaded from Resources. It greys out
 * and disables the button when locked, and reports clicks to the delegate the list registers.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoachingItemPanelInfo : MonoBehaviour {

	/// <summary>
	/// Caches the RectTransform on first use.
	/// </summary>
	public void SetPos(float x, float y)
	{
		if (m_RectTransform == null)
		{
			m_RectTransform = gameObject.GetComponent<RectTransform>();
		}
		m_RectTransform.localPosition = new Vector2(x, y);
	}

	public RawImage eRawImage;
	public GameObject eCheckmark;
	public RawImage eSelectNumImage;

	public Button eButton;
	public int eListNo;
	public int eSelectedNum;
	public int eCoachId;
	public int eItemId;

	/// <summary>
	/// Index 0 is empty so that selection number n maps directly to entry n.
	/// </summary>
	static readonly string[] m_numberTexture = { 
		string.Empty, 
		"CoachCheckNum_01",
		"CoachCheckNum_02",
		"CoachCheckNum_03",
		"CoachCheckNum_04",
		"CoachCheckNum_05",
		"CoachCheckNum_06",
		"CoachCheckNum_07",
		"CoachCheckNum_08",
		"CoachCheckNum_09",
		"CoachCheckNum_10"
	};

	private RectTransform m_RectTransform;

	/// <summary>
	/// Stores no as eSelectedNum; the list treats 0 as unselected. With flag true, numbers 1 to 10
	/// load the matching image and show the checkmark, and other values change nothing visible.
	/// With flag false, the checkmark is hidden.
	/// </summary>
	public void SetButtonStatus( bool flag, int no=0 )
	{
		eSelectedNum = no;
		if ( flag == true ) {
			if ( no >= 1 && no <= 10 ) {
				string _path = COACH_LIST_PATH_FMT;
				string filename = _path + m_numberTexture [no];
				eSelectNumImage.texture = Resources.Load (filename) as Texture;
				eCheckmark.SetActive( true );
			}
		} else {
			eCheckmark.SetActive( false );
		}
	}

	public void LockButtonStatus( bool lock_flag )
	{
		if ( lock_flag )
		{
			eRawImage.color = Color.gray;
		}
		else
		{
			eRawImage.color = Color.white;
		}
		eButton.enabled = !lock_flag;
	}

	/// <summary>
	/// Passes this panel's list number and item id to the registered handler, if there is one.
	/// </summary>
	public void OnClickButton()
	{
		if ( m_button_event != null )
		{
			m_button_event( eListNo, eItemId );
		}
	}

	public delegate void buttonEvent(int _listno, int _itemid );
	private buttonEvent m_button_event;
	public void SetButtonEvent( buttonEvent eventMethod )
	{
		m_button_event = eventMethod;
	}

	const string COACH_LIST_PATH_FMT = "Scene/Coaching/sprite/";
}
