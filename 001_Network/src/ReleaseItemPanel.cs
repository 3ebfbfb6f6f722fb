/*
 * Grid cell that shows one release candidate. Setting Content stores the player and redraws: the
 * panel is hidden when it is null. Otherwise the reason ID and footballer ID are passed to the
 * ReleaseItemPanelInfo before it redraws. A long press raises OnLongPressPanel only when there is
 * content, and a click raises OnClickPanel only while the info is not locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReleaseItemPanel : MonoBehaviour, IContentPanel<UserBoxScene.ReleasePlayer>,IPressReciver
{
	/// カテゴリー
	[SerializeField, Tooltip("パネルの動作カテゴリ")]
	private PlayerPanelBase.Category ePanelCategory;
	/// ReleaseItemPanelInfo
	[SerializeField, Tooltip("パネル情報管理クラス")]
	private ReleaseItemPanelInfo eInfo = null;
	
	private UserBoxScene.ReleasePlayer m_ReleasePlayer = null;

	public PlayerPanelBase.Category PanelCategory
	{
		get { return ePanelCategory; }
	}

	public ReleaseItemPanelInfo Infomation
	{
		get { return eInfo; }
		set { eInfo = value; }
	}

	public delegate void OnClickPanelHandler(ReleaseItemPanel panel);
	public delegate void OnLongPressPanelHandler(ReleaseItemPanel panel);

	public event OnClickPanelHandler OnClickPanel;
	public event OnLongPressPanelHandler OnLongPressPanel;

	public UserBoxScene.ReleasePlayer Content
	{
		get
		{
			return m_ReleasePlayer;
		}
		set
		{
			m_ReleasePlayer = value;
			UpdateView();
		}
	}

	public void UpdateView()
	{
		gameObject.SetActive(m_ReleasePlayer != null);

		if (m_ReleasePlayer != null)
		{
			// ReasonID is set before the ID because the redraw reads it. UpdateView is called
			// explicitly because the ID setter redraws only when the ID changes.
			eInfo.ReasonID = m_ReleasePlayer.userBox.present_reason_id;
			eInfo.PcFootballerID = m_ReleasePlayer.pcFootballerID;
			eInfo.UpdateView();
		}
	}

	public void OnLongPress(PressPanel panel)
	{
		if (Content != null && OnLongPressPanel != null)
			OnLongPressPanel(this);
	}

	public void OnClick(PressPanel panel)
	{
		// Infomation must be assigned, because its lock flag is read without a null check.
		if (Infomation.IsLock)
			return;
		
		if (OnClickPanel != null)
			OnClickPanel(this);
	}

}
