/*
 * Localized label for a Toggle that also colors its text by the toggle's state: black when off,
 * light blue when on. UpdateView runs at Start, so a later change to isOn needs another call to
 * recolor.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof( Toggle ))]
public class LabelToggle : MonoBehaviour
{
	public	string	textId	= string.Empty;

	public	Text	view;
	public bool useTextId;

	private UnityEngine.Color m_offColor;
	private UnityEngine.Color m_onColor;
	//=============================
	// private
	//=============================

	private Toggle	toggle;
	/// <summary>
	/// Fetched lazily, so UpdateView works even if it is called before Start.
	/// </summary>
	private Toggle m_toggle
	{
		get {
			if(toggle==null){
				toggle = gameObject.GetComponent<Toggle>();
			}
			return toggle;
		}
	}

	protected virtual void OnDestroy()
	{
		view   = null;
		textId = null;
		toggle = null;
	}

	//=============================
	// public
	//=============================

	// Use this for initialization
	void Start()
	{
		m_offColor = Color.black;
		// Components are 192, 214 and 254 out of 255.
		m_onColor = new UnityEngine.Color(192/255F,214/255F,254/255F);
		UpdateView();
	}
	
	//=============================
	// 表示更新（ラベル上の全情報）
	//=============================
	public void	UpdateView()
	{
		if(view!=null){
			if(!string.IsNullOrEmpty(textId))
			{
				view.text = TextDataManager.Change(textId);
			}

			if(m_toggle != null)
			{
				view.color = (m_toggle.isOn==true)? m_onColor: m_offColor;
			}
		}
	}

	public void OnSetActive(bool flag)
	{
		this.gameObject.SetActive(flag);
	}
}
