/*
 * Drives one award row: it shows a single prize icon by index, sets the award and score texts, and
 * shows or animates the clear mark through its Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyAwardPrizePanel : MonoBehaviour {

	//アニメーション
	public enum AnimType : int
	{
		NORMAL = 0,
		IN,
		WAIT,
		NUM,
	}
	/// <summary>
	/// State names played by Animator.Play, indexed by AnimType, so the order must match NORMAL, IN
	/// and WAIT; NUM is a count, not a playable value.
	/// </summary>
	static readonly string[] m_animTrigger =
	{
		"Normal",
		"ClearCheckIn",
		"ClearCheckWait",
	};

	// 画像
	public enum IconType : int
	{
		/// <summary>
		/// These values double as indexes into e_PrizeIcon; INVALID (-1) matches no index, so every
		/// icon is hidden.
		/// </summary>
		INVALID = -1,
		GOLD,
		SILVER,
		COPPER,
		BLUE,
		NUM
	}

	//コンポーネント
	public GameObject[]	e_PrizeIcon;
	public Text			e_AwardText;
	public Text			e_ScoreText;
	public GameObject	e_ClearIcon;
	public Animator		e_ClearAnimator;
	public AnimationControler e_ClearAnimCtrl;

	//賞の画像指定
	public void SetPrizeIconNo( int no )
	{
		for( int i = 0; i < e_PrizeIcon.Length; i++ )
		{
			if( e_PrizeIcon[i] != null )
			{
				bool bActive = ( i == no ? true : false );
				e_PrizeIcon[i].SetActive( bActive );
			}
		}
	}

	//賞の文字列指定
	public void SetAwardText( string str )
	{
		//テキスト置き換え
		if( str != null )
		{
			// A null string leaves the current text in place.
			e_AwardText.text = str;
		}
	}

	//点数の文字列指定
	public void SetScoreText( string str )
	{
		//テキスト置き換え
		if( str != null )
		{
			this.e_ScoreText.text = str;
		}
	}

	//クリアアイコンのON/OFF
	public void SetDispClearIcon( bool dispflag )
	{
		this.e_ClearIcon.SetActive( dispflag );
	}

	//アニメ変更
	public void SetAnimTriggerClearIcon( AnimType trg_id )
	{
		this.e_ClearAnimator.Play( m_animTrigger[(int)trg_id] );
	}
}
