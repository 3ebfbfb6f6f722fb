/*
 * Shows a numeric count badge. SetCount stores the count and hides the whole object when the count
 * is zero unless forced. Otherwise it caps the shown number at eLimit and writes it through an
 * optional localized format. m_count and m_forceDisp are kept so SetLimit can redraw with the new
 * cap. Awake replaces an eLimit of 0 with the default of 999.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountBadge : MonoBehaviour
{
	static private int      DEFAULT_LIMIT = 999;

	public GameObject       eImage;
	public Text             eText;
	public string           eFormatID;		// x%dみたいな状態なら指定する
    public int              eLimit = 0;

	private int             m_count;
	private int             m_dispCount;
	private bool            m_forceDisp;

    void Awake()
    {
        // An inspector value of 0 means no cap was set, so the default applies.
        if (eLimit == 0)
        {
            eLimit = DEFAULT_LIMIT;
        }
    }

    // 表示件数の上限を設定する
	public void SetLimit(int _limit)
	{
		eLimit = _limit;
		SetCount(m_count, m_forceDisp);
	}

    // 引数の件数を表示する
	// バッジが表示されたかどうかを返す
	public bool SetCount(int _count, bool _force = false)
	{
		m_count = _count;
		m_dispCount = _count;
		m_forceDisp = _force;
		if (_force == false && m_count == 0)
		{
			gameObject.SetActive(false);
			return false;
		}

		// Only the displayed value is capped while m_count keeps the real count; for example, 1500
		// with a limit of 999 shows 999.
		if (m_count > eLimit)
		{
			m_dispCount = eLimit;
		}

		// Without a text component the badge is not activated, yet true is still returned.
		if (eText != null)
		{
			gameObject.SetActive(true);
			eText.text = getText();
		}
		return true;
	}

	public void SetCount(int _count, Color _color, bool _force = false)
	{
		if (SetCount(_count, _force) == true)
		{
			if (eText != null)
			{
				eText.color = _color;
			}
		}
	}

	private string getText()
	{
		if (string.IsNullOrEmpty(eFormatID) == false)
		{
			string format = TextDataManager.Change(eFormatID);
			return string.Format(format, m_dispCount.ToString());
		}
		return m_dispCount.ToString();
	}
}
