/*
 * Drives one row of the training result window: a base image whose active state is the row's
 * visibility, a title shown as text or as an icon, and a value text. Every setter skips references
 * that are not assigned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// トレーニング結果画面の情報部品
/// </summary>
public class TrainingResultCommonPanel : MonoBehaviour
{
	public Image		e_ImageBase			= null;
	public GameObject	e_ObjectTitleIcon	= null;
	public Text			e_TextTitle			= null;
	public Text			e_TextValue			= null;

	/// <summary>
	/// 表示有無
	/// </summary>
	public void SetVisible( bool is_visible )
	{
		if( e_ImageBase != null )
		{
			e_ImageBase.gameObject.SetActive( is_visible );
		}
	}

	/// <summary>
	/// タイトル設定(テキストが無い場合はアイコン表示)
	/// </summary>
	public void SetTitle( string text )
	{
		// A null title shows the icon and hides the title text, while any non-null string, even an
		// empty one, shows the text instead. Without a title Text, the icon is always shown.
		bool is_icon = true;
		if( e_TextTitle != null )
		{
			if( text != null )
			{
				is_icon = false;
				e_TextTitle.text = text;
			}
			e_TextTitle.gameObject.SetActive( ! is_icon );
		}
		if( e_ObjectTitleIcon != null )
		{
			e_ObjectTitleIcon.SetActive( is_icon );
		}
	}

	/// <summary>
	/// 値設定
	/// </summary>
	public void SetValue( string text )
	{
		// A null value leaves the previous text in place.
		if( e_TextValue != null && text != null )
		{
			e_TextValue.text = text;
		}
	}

	/// <summary>
	/// 値のテキスト色設定
	/// </summary>
	public void SetTextColor( Color text_color )
	{
		if( e_TextValue != null )
		{
			e_TextValue.color = text_color;
		}
	}

	/// <summary>
	/// 部品の色設定
	/// </summary>
	public void SetPanelColor( Color panel_color )
	{
		if( e_ImageBase != null )
		{
			e_ImageBase.color = panel_color;
		}
	}
}
