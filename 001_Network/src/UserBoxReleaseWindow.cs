/*
 * Shows the release selection summary: selected over selectable count, money and medals. Each
 * property setter stores its value and rewrites all three texts. OnEnable redraws them so the
 * window is current when shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserBoxReleaseWindow : MonoBehaviour
{
    #region Serialize Field
    [HeaderAttribute("◆表示オブジェクト")]
	[Tooltip("選択個数表示")]
	[SerializeField]
	private Text e_PlayerCount;
	[Tooltip("クラブマネー枚数")]
	[SerializeField]
	private Text e_MoneyCount;
	[Tooltip("メダル枚数")]
	[SerializeField]
	private Text	e_MedalCount;
    #endregion

	private int m_SelectCount;
	private int m_SelectableCount;
	private int m_MoneyCount;
	private int m_MedalCount;

	public int SelectCount
	{
		get { return m_SelectCount; }
		set
		{
			m_SelectCount = value;
			onUpdateView();
		}
	}
	public int SelectableCount
	{
		get { return m_SelectableCount; }
		set
		{
			m_SelectableCount = value;
			onUpdateView();
		}
	}
	public int MoneryCount
	{
		get { return m_MoneyCount; }
		set
		{
			m_MoneyCount = value;
			onUpdateView();
		}
	}
	public int MedalCount
	{
		get { return m_MedalCount; }
		set
		{
			m_MedalCount = value;
			onUpdateView();
		}
	}

	private void onUpdateView()
	{
		// For example, 3 selected of 10 shows 3/10.
		e_PlayerCount.text = string.Format("{0}/{1}", m_SelectCount, m_SelectableCount);
		e_MoneyCount.text = m_MoneyCount.ToString();
		e_MedalCount.text = m_MedalCount.ToString();
	}

    #region MonoBehaviour

	private void OnEnable()
	{
		onUpdateView();
	}
	#endregion
}
