/*
 * Shows a dialog for choosing an account-link method, built at run time from prefabs in Resources.
 * CreateInstance loads the dialog prefab into a static field and makes a host object carrying this
 * component; its Start builds the option toggles and wires the cancel and OK buttons, which it
 * finds by name. OK opens PassSetting or SNSNext according to the chosen toggle. Both OK and
 * cancel destroy the option nodes, hide the dialog, remove it from BackButtonManager and call
 * DeleteInstance, which destroys both static objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class SNSSelect : MonoBehaviour
{
	public GameObject	e_SnsSelectObject;
	public Sprite		e_IconFacebook;

	/// <summary>
	/// One entry for each option node, indexed like the tables below. The nodes are destroyed and
	/// the slots set to null when the dialog closes.
	/// </summary>
	private RectTransform[] m_snsSelect	= null;
	private ToggleGroup		m_toggleGroup;
	private GameObject		m_iconObject;

	[SerializeField]
	public  RectTransform	e_Snsprefab;
	public  RectTransform	e_Seleect_Contents;

	private enum SnsSelectState {
		[Label("FB_SELECT_PASSWORD")]
		FB_SELECT_PASSWORD = 0,

		[Label("FB_SELECT_FACEBOOK")]
		FB_SELECT_FACEBOOK = 1,

		[Label("FB_SELECT_TWITTER")]
		FB_SELECT_TWITTER = 2,

		[Label("FB_SELECT_LINE")]
		FB_SELECT_LINE = 3,

		[Label("FB_SELECT_GOOGLE")]
		FB_SELECT_GOOGLE = 4,
	};

	/// <summary>
	/// The loaded dialog prefab and the host object with this component. They are static, so only
	/// one dialog exists at a time.
	/// </summary>
	private static GameObject s_snsprefab		= null;
	private static GameObject s_snssel			= null;

	/// <summary>
	/// Only this many options are built, so the loops read only the first two entries of the tables
	/// below.
	/// </summary>
	private static int SNSSelectMax = 2;

	private static readonly string[] SNSSelectNameTbl = {
		"MSG_SNS_DCHANGE_S_01",
		"MSG_SNS_DCHANGE_S_02",
		"MSG_SNS_DCHANGE_S_02",
		"MSG_SNS_DCHANGE_S_02",
		"MSG_SNS_DCHANGE_S_02",
	};
	/// <summary>
	/// Chooses how each option's icon is set up: 0 makes it transparent, 1 shows the Facebook
	/// sprite, and any other value leaves the prefab's image.
	/// </summary>
	private static readonly int[] SNSSelectImageTbl		= { 
		0,
		1,
		2,
		3,
		4 };

	public static void CreateInstance () {
		// prefab ロード
		s_snsprefab = Instantiate( Resources.Load ("Common/SnsConnect/SnsDeviceSelect") ) as GameObject;
		// The host object is made only if the prefab loaded, so IsInstance stays false after a
		// failed load.
		if ( s_snsprefab != null )	{
			// 本体生成
			s_snssel = new GameObject( "SNSSelecterr" );
			s_snssel.AddComponent<SNSSelect>();
		}
	}

	public static GameObject Instance {
		get {
			// The first read creates the dialog on demand.
			if( s_snssel == null ) {
				CreateInstance();
			}
			return s_snssel; 
		}
	}

	public static void DeleteInstance() {
		if( s_snsprefab != null ) {
			Destroy( s_snsprefab );
			s_snsprefab = null;
		}

		if( s_snssel != null ) {
			Destroy( s_snssel );
			s_snssel = null;
		}
	}

	public static bool IsInstance {
		get {
			return s_snssel != null;
		}
	}

	void Awake ()
	{
	}

	// Use this for initialization
	public void Start ()
	{
		// The dialog is built in Start, one frame after CreateInstance adds the component, when
		// the prefab instance's named objects can be found with GameObject.Find.
		SNSSelectButtonClick();
	}

	public void SNSSelectButtonClick()
	{
		if (e_SnsSelectObject != null)
		{
			e_SnsSelectObject.SetActive (true);
		}

		// タイトル
		var text_title = "";
		text_title	= TextDataManager.Change ("MSG_SNS_DCHANGE_02");
		GameObject titleobj;
		titleobj = GameObject.Find ("SnsTitleText");
		Text textcontent1;
		textcontent1 = titleobj.GetComponent<Text>();
		textcontent1.text = text_title;

		// 説明文
		var text_help = "";
		text_help	= TextDataManager.Change ("MSG_SNS_DCHANGE_03");
		GameObject helputext;
		helputext = GameObject.Find ("SnsHelpText");
		Text textcontent2;
		textcontent2 = helputext.GetComponent<Text>();
		textcontent2.text = text_help;

		var text_scroll = "";
		text_scroll	= TextDataManager.Change ("MSG_SNS_DCHANGE_04");
		GameObject scrolltext;
		scrolltext = GameObject.Find ("SnsScrollText");
		Text textcontent3;
		textcontent3 = scrolltext.GetComponent<Text>();
		textcontent3.text = text_scroll;
		

		// コンテンツ
		GameObject select_content = GameObject.Find ("Select_Content");
		// The option nodes are parented under this content transform.
		e_Seleect_Contents = select_content.GetComponent<RectTransform> ();

		// 操作配列
		m_snsSelect	= new RectTransform[SNSSelectMax];

		// グループ生成
		GameObject selectcoreobj;
		selectcoreobj = GameObject.Find ("SelectGroup");
		
		m_toggleGroup = selectcoreobj.GetComponent<ToggleGroup> ();

		// プレハブ取得
		e_Snsprefab = s_snsprefab.GetComponent<RectTransform> ();
		
		var tex2D_0  = Instantiate( Resources.Load ("Common/SnsConnect/FacebookIcon") ) as Texture2D;
		// The sprite takes a 256 by 256 region of the icon texture with its pivot at the
		// bottom-left corner.
		e_IconFacebook = Sprite.Create( tex2D_0, new Rect( 0, 0, 256, 256 ), new Vector2());

		//操作生成(2つ)
		for ( int i = 0; i < SNSSelectMax; i++ ) {
			// プレハブ生成
			var obj = Instantiate( Resources.Load ("Common/SnsConnect/SelectNode") ) as GameObject;
			RectTransform rt = obj.GetComponent<RectTransform>();

			//親オブジェクトに登録
			rt.transform.SetParent( e_Seleect_Contents, false );

			// 登録項目名
			var name = s_snsprefab.name + "" + i;
			// The node name is the prefab name plus the index, and the icon lookup below uses it
			// as a hierarchy path, so the two must stay in step.
			rt.name = name;

			var NameString = TextDataManager.Change (SNSSelectNameTbl[i]);

			// Bottonオブジェクトのテキスト
			var buttontext = rt.GetComponentInChildren<Text>();
			buttontext.text = "" + NameString;

			// アイコン画像のGameObjectを取得
			var objectIconName = rt.name+"/ToggleSelect/SelectIcon";
			m_iconObject = GameObject.Find(objectIconName);
			if( m_iconObject!=null )
			{
				switch( SNSSelectImageTbl[i] ) {
				case 0:
					{
						Image targetImage = m_iconObject.GetComponent<Image>();
						// Alpha 0 makes the icon invisible while the node keeps its layout.
						if( targetImage!=null )	targetImage.color = new Color( 255, 255, 255, 0 );
					}
					break;
				case 1:
					{
						Image targetImage = m_iconObject.GetComponent<Image>();
						if( targetImage!=null ) targetImage.sprite = e_IconFacebook;
					}
					break;
				}
			}

			// トグル項目かどうか
			var selectWork = rt.GetComponentInChildren<Toggle>();
			// The shared group lets only one option be on at a time. Starting every toggle off
			// means OK does nothing until the user picks one.
			selectWork.group	= m_toggleGroup;
			selectWork.isOn = false;

			// インスタンスを格納
			int set_num = i;
			m_snsSelect[set_num] = rt;
		}

		//キャンセルボタンイベント　登録
		GameObject cancelObj = GameObject.Find("SnsCloseBtn");
		Button cancelBtn = cancelObj.GetComponent<Button>();
		cancelBtn.onClick.AddListener(SNSSelectCloseBtn);

		// OKボタンイベント　登録
		GameObject okObj = GameObject.Find("SnsOKButton");
		Button okBtn = okObj.GetComponent<Button>();
		okBtn.onClick.AddListener(SNSPreparationSelectOk);

		// The dialog registers with BackButtonManager, and Update passes SNSSelectCloseBtn to it
		// every frame, so the back button works like cancel.
		BackButtonManager.Instance.AddList(this.gameObject);
	}

	void Update()
	{
		BackButtonManager.Instance.BackButtonProc(this.gameObject, SNSSelectCloseBtn);
	}

	// キャンセルを押したら
	public void SNSSelectCloseBtn ()
	{
		for ( int i = 0; i < SNSSelectMax; i++) {
			if (m_snsSelect [i] != null) {
				Destroy (m_snsSelect [i].gameObject);
				m_snsSelect[i] = null;
			}
		}

		if (e_SnsSelectObject != null)
		{
			e_SnsSelectObject.SetActive (false);
		}
		
		// The cancel sound plays only when sounds are loaded.
		if(Sound.mIsSoundLoad) Sound.PlayCancelSE();

		if( s_snsprefab != null ) {
			// The prefab is hidden at once, since DeleteInstance's Destroy calls only take effect
			// at the end of the frame.
			s_snsprefab.SetActive( false );
		}
		BackButtonManager.Instance.DeleteList(this.gameObject);
		DeleteInstance();
	}

	// 決定を押したら
	public void SNSPreparationSelectOk ()
	{
		// The first toggle that is on gives the choice; -1 means none, and then the dialog stays
		// open.
		int par_select_num = -1;
		// 操作
		for( int i = 0; i < SNSSelectMax; i++ ) {
			Toggle toggle = m_snsSelect[i].GetComponentInChildren<Toggle>();
			if( toggle.isOn ) {
				par_select_num = i;
				break;
			}
		}

		// 全選択数より小さければ
		if( par_select_num >= 0 ) {
			for ( int i = 0; i < SNSSelectMax; i++) {
				if (m_snsSelect [i] != null) {
					Destroy (m_snsSelect [i].gameObject);
					m_snsSelect[i] = null;
				}
			}

			if (e_SnsSelectObject) {
				e_SnsSelectObject.SetActive (false);
			}
			// ステートに依存したメッセージ
			switch ((SnsSelectState)par_select_num) {
					case SnsSelectState.FB_SELECT_PASSWORD:
						PassSetting.CreateInstance ();
						if (PassSetting.IsInstance) {
							PassSetting.Instance.gameObject.SetActive (true);
						}
						break;
					case SnsSelectState.FB_SELECT_FACEBOOK:
						SNSNext.CreateInstance();
						if( SNSNext.IsInstance )	SNSNext.Instance.gameObject.SetActive ( true ) ;
						break;

					case SnsSelectState.FB_SELECT_TWITTER:
						break;
					case SnsSelectState.FB_SELECT_LINE:
						break;
					case SnsSelectState.FB_SELECT_GOOGLE:
						break;
			}
			if(Sound.mIsSoundLoad) Sound.PlayDecideSE();

			if( s_snsprefab != null ) {
				s_snsprefab.SetActive( false );
			}
			BackButtonManager.Instance.DeleteList(this.gameObject);
			DeleteInstance();
		}
	}
}
