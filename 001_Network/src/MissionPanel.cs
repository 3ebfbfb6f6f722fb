/*
 * Shows up to three mission lines, each made of a text and an icon. The icon uses eIconTexture[0]
 * when the mission is not cleared and eIconTexture[1] when it is cleared. Callers set the title
 * and button caption directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionPanel : MonoBehaviour
{
	// -------------------------------------
	// Public types
	// -------------------------------------
	// ミッション数
	public enum Mission
	{
		PATTERN_1 = 0,
		PATTERN_2,
		PATTERN_3,
		MAX,
	}

	public class MissionData
	{
		public MissionData()
		{
			mText		= "";
			mIsClear	= false;
		}

		public string	mText;
		public bool		mIsClear;
	}

	// -------------------------------------
	// Public variables
	// -------------------------------------
	// ミッション表示のタイトル
	public Text eTitleText;
	// ボタンの文字
	public Text	eButtonText;
	// ミッションのアイコン
	public RawImage[]	eMissionIcon = new RawImage[(int)Mission.MAX];
	// ミッション表示の文章
	public Text[]	eMissionText = new Text[(int)Mission.MAX];
	// アイコンの画像
	public Texture[] eIconTexture = new Texture[2];

	// -------------------------------------
	// Public functions
	// -------------------------------------
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void SetMissionTitle( string str )
	{
		eTitleText.text = str;
	}

	public void SetButtonText( string str )
	{
		eButtonText.text = str;
	}

	public void SetMissionData( MissionData[] data )
	{
		// A null array leaves every line as it was.
		if (data == null)
		{
			return;
		}

		// The loop stops at the shorter of the data and Mission.MAX. Extra entries are ignored,
		// and lines without data keep their earlier content.
		for(int i=0; i<data.Length && i<(int)Mission.MAX; i++)
		{
			if (!data[i].mIsClear)
			{
				eMissionIcon[i].texture = eIconTexture[0];
			}
			else
			{
				eMissionIcon[i].texture = eIconTexture[1];
			}

			eMissionText[i].text = data[i].mText;
		}
	}
}
