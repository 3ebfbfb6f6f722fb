/*
 * Drives one row of the point-allocation screen: a stat label, its base value, a bonus shown
 * either alone or together with a cap, and minus and plus long-press buttons. Init stores the
 * row's type, keeper flag and cap, picks which bonus text is visible, wires the buttons and then
 * calls SetBonus. A press only reports the row's type, keeper flag and direction through the
 * CallBackClick delegate. The row never changes its own bonus; the shown value and the lock states
 * change only through SetBonus and LimitLock.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllocateParam : MonoBehaviour
{
	public delegate void CallBackClick( AllocateWindow.PLAYER_PARAM _type, bool _keeper, bool _up);

	private AllocateParam.CallBackClick m_callback;
	public LongPress eMinusBtn;
	public LongPress ePlusBtn;
	private LockButton m_minusLock;
	private LockButton m_plusLock;
	public Text eLabelText;
	public Text eBaseText;
	public Text eBonusText;

	private bool m_isKeeper;

	private int m_baseParam;

	private int m_bonusParam;

	/// <summary>
	/// Bonus value passed to Init. SetBonus locks the minus button whenever the bonus is back at
	/// this value, so this value acts as the row's floor.
	/// </summary>
	private int m_firstBonusParam;

	private AllocateWindow.PLAYER_PARAM m_type;

	public Text ePlusText;

	public Text eCapText;

	/// <summary>
	/// Set once the cap layout offsets have been applied, so repeated Init calls on the same row do
	/// not shift the texts again; the shift stays even if a later Init hides the cap text.
	/// </summary>
	private bool m_isModCapPos;

	// 上限値。アビリティから取得されるので初期値はINT_MAXで初期化しておく(上限無しと見なせる)
	private int m_abilityCap = int.MaxValue;

	// CAP表示に切り替えたときの微調整用
	private static readonly float BASE_TEXT_OFS_AT_DISP_CAP	= -6f;
	private static readonly float PLUS_TEXT_OFS_AT_DISP_CAP	= -12f;

	public void Init( AllocateWindow.PLAYER_PARAM _type, bool _keeper, string _label, int _base, int _bonus, int allocatePoint, bool _limit, AllocateParam.CallBackClick _cb, int ability_cap, bool is_disp_cap)
	{
		this.m_type            = _type;
		this.m_isKeeper        = _keeper;
		this.m_baseParam       = _base;
		this.m_firstBonusParam = _bonus;
		this.m_callback        = _cb;
		this.m_abilityCap      = ability_cap;

		// The cap text replaces the plain bonus text when is_disp_cap is set. SetBonusText and
		// ValidText both choose a text by which one is active, so this has to run before SetBonus
		// below.
		if( eBonusText != null)
		{
			eBonusText.gameObject.SetActive( !is_disp_cap);
		}

		if( eCapText != null)
		{
			eCapText.gameObject.SetActive( is_disp_cap);
		}

		// CAP表示に切り替えたとき、見栄えが悪いので微調整する
		if( is_disp_cap == true
			&& this.m_isModCapPos == false)
		{
			// １個のAllocateParamにつき一度だけ実行
			this.m_isModCapPos = true;

			eBaseText.rectTransform.anchoredPosition += new Vector2( BASE_TEXT_OFS_AT_DISP_CAP, 0);
			ePlusText.rectTransform.anchoredPosition += new Vector2( PLUS_TEXT_OFS_AT_DISP_CAP, 0);
		}

		if( this.eLabelText != null)
		{
			this.eLabelText.text = _label;
		}
		if( this.eBaseText != null)
		{
			string text   = TextDataManager.Change( "MSG_PLAYERLIST_T_STUTAS_01");
			this.eBaseText.text = string.Format( text, this.m_baseParam);
		}
		if( this.eMinusBtn != null)
		{
			// Clearing first keeps repeated Init calls from stacking listeners, which would fire
			// the callback more than once per press.
			this.eMinusBtn.onLongPress.RemoveAllListeners();
			this.eMinusBtn.onLongPress.AddListener(new UnityEngine.Events.UnityAction(this.OnClickMinusButton));
			this.eMinusBtn.eCallEventFirstPress = true;
			this.m_minusLock = this.eMinusBtn.gameObject.GetComponent<LockButton>();
		}
		if( this.ePlusBtn != null)
		{
			this.ePlusBtn.onLongPress.RemoveAllListeners();
			this.ePlusBtn.onLongPress.AddListener(new UnityEngine.Events.UnityAction(this.OnClickPlusButton));
			this.ePlusBtn.eCallEventFirstPress = true;
			this.m_plusLock = this.ePlusBtn.gameObject.GetComponent<LockButton>();
		}
		// SetBonus unlocks plus whenever _limit is false, so the zero-points lock below has to
		// come after it to stick.
		this.SetBonus( _bonus, _limit);

		if( allocatePoint <= 0)
		{
			this.m_plusLock.mLocked = true;
		}
	}

	/// <summary>
	/// Plus follows _limit directly, while minus is locked only while _bonus equals the bonus given
	/// to Init. For example, Init with 3 locks minus, SetBonus(5, false) unlocks both buttons, and
	/// SetBonus(3, false) locks minus again.
	/// </summary>
	public void SetBonus( int _bonus, bool _limit)
	{
		this.SetBonusText( _bonus);
		if( this.m_plusLock != null)
		{
			if( _limit)
			{
				this.m_plusLock.mLocked = true;
			}
			else
			{
				this.m_plusLock.mLocked = false;
			}
		}
		if (this.m_minusLock != null)
		{
			if (_bonus == this.m_firstBonusParam)
			{
				this.m_minusLock.mLocked = true;
			}
			else
			{
				this.m_minusLock.mLocked = false;
			}
		}
	}

	/// <summary>
	/// Locks only the plus button and leaves the texts and the minus button as they are.
	/// </summary>
	public void LimitLock()
	{
		if( this.m_plusLock != null)
		{
			this.m_plusLock.mLocked = true;
		}
	}

	private void SetBonusText( int _bonus)
	{
		this.m_bonusParam = _bonus;

		// 表示されている方のテキストに設定
		if( this.eBonusText != null
			&& this.eBonusText.gameObject.activeSelf == true)
		{
			string text        = TextDataManager.Change( "MSG_PLAYERLIST_T_STUTAS_01_02");
			this.eBonusText.text = string.Format( text, this.m_bonusParam);
		}

		// CAP表示させているのなら、そちらにも設定
		if( this.eCapText != null
			&& this.eCapText.gameObject.activeSelf == true)
		{
			// The cap template receives both the bonus and m_abilityCap, which stays int.MaxValue
			// unless Init supplied a cap.
			string text     = TextDataManager.Change( "MSG_PLAYERSTATUS_T_STATUS_CAP");
			this.eCapText.text = string.Format( text, this.m_bonusParam, this.m_abilityCap);
		}
	}

	/// <summary>
	/// 現在有効になっているテキストを取得（eBonusText／eCapText）
	/// </summary>
	public Text ValidText
	{
		get
		{
			if( this.eBonusText != null
				&& this.eBonusText.gameObject.activeSelf == true)
			{
				return this.eBonusText;
			}

			if( this.eCapText != null
				&& this.eCapText.gameObject.activeSelf == true)
			{
				return this.eCapText;
			}

			return null;
		}
	}

	public void Reset()
	{
	}

	/// <summary>
	/// Sends false for minus and true for plus along with the row's type and keeper flag; nothing
	/// is sent when Init was given no callback.
	/// </summary>
	public void OnClickMinusButton()
	{
		if( this.m_callback != null)
		{
			this.m_callback(this.m_type, this.m_isKeeper, false);
		}
	}

	public void OnClickPlusButton()
	{
		if( this.m_callback != null)
		{
			this.m_callback(this.m_type, this.m_isKeeper, true);
		}
	}
}
