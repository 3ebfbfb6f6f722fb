using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 全体練習のテロップ. シーンを抜けるとき EntireTrainingBaseScene が Release する.
/// </summary>
public class EntireTlop : MonoBehaviour
{
	public RawImage e_TlopImage;

	public void Release()
	{
		if( e_TlopImage != null )
		{
			e_TlopImage.texture = null;
			e_TlopImage = null;
		}
	}
}
