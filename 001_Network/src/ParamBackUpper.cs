/*
 * Saves an Image's color and sprite the first time the object is enabled and restores them
 * whenever it is disabled, so changes made while active don't persist. UpdateData makes the
 * current values the new baseline.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParamBackUpper : MonoBehaviour
{
	public	Color		m_ImageColor;
	public	Image		m_Image;
	public	Sprite		m_Sprite;

	// 起動処理
	private bool	m_isInit	= false;
	void Awake()
	{
	}

	void OnEnable()
	{
		if(!m_isInit)
		{
			m_Image		= GetComponent<Image>();
			if(null != m_Image)
			{
				m_ImageColor	= m_Image.color;
				// A null sprite leaves the previously saved sprite unchanged.
				if(null != m_Image.sprite)
				{
					m_Sprite			= m_Image.sprite;
				}
			}

			// 設定終了
			m_isInit	= true;
		}
	}

	public void UpdateData()
	{
		// データを変更
		// 初期化
		m_Image		= GetComponent<Image>();
		if(null != m_Image)
		{
			m_ImageColor	= m_Image.color;
			if(null != m_Image.sprite)
			{
				m_Sprite			= m_Image.sprite;
			}
		}
	}

	void OnDisable()
	{
		if(!m_isInit)
		{
			return;
		}

		// 再初期化
		if(null != m_Image)
		{
			if(null != m_Sprite)
			{
				m_Image.sprite	= m_Sprite;
			}
			m_Image.color	= m_ImageColor;
		}	
	}
}
