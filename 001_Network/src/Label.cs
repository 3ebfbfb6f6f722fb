/*
 * Replaces a Text's content with the localized string for textId at Start. UpdateView can be
 * called again after textId changes, and an empty textId leaves the authored text in place.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof( Text ))]
public class Label : MonoBehaviour
{
	public	string	textId	= string.Empty;
	
	private	Text	view;

	//=============================
	// public
	//=============================

	// Use this for initialization
	void Start()
	{
		view = gameObject.GetComponent<Text>();
		UpdateView();
	}
	
	//=============================
	// 表示更新（ラベル上の全情報）
	//=============================
	public void	UpdateView()
	{
		if(!string.IsNullOrEmpty(textId))
		{
			view.text = TextDataManager.Change(textId);
		}
	}
}
