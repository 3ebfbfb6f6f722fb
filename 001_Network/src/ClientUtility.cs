/*
 * Sets a UI Graphic's color from an HTML-style color string with Unity's
 * ColorUtility.TryParseHtmlString. It returns true only when the graphic is non-null and the
 * string parses; otherwise the color is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

//----------------------------------------------
// クライアント用ユーティリティ関数集.
//----------------------------------------------
public class ClientUtility
{
	//----------------------------------------------
	// 指定した文字列からカラーに変更します.
	//----------------------------------------------
	public static bool ChangeColorByHtmlString(Graphic graphic, string color_code)
	{
		if (graphic == null)
		{
			return false;
		}

		Color col;
		if (ColorUtility.TryParseHtmlString(color_code, out col))
		{
			graphic.color = col;
			return true;
		}

		return false;
	}
}
