using System.Collections;
using UnityEngine;

/// <summary>
/// スタジアムの成長演出：旧スタジアムから新スタジアムの背景に切り替え、表示し終えたらコールバックを呼ぶ
/// </summary>
public class StadiumLevelUp : MonoBehaviour
{
	public delegate void Callback(StadiumLevelUp instance);

	// スタジアム背景画像（末尾にスタジアムタイプ）
	private const string BG_IMAGE_PATH = "Common/CrossOver/StadiumBg";

	public GameObject eBgImage;

	// 演出の表示時間（秒）
	public float eShowTime = 2.0f;

	/// <summary>
	/// Puts the background of the stadium type on the object's image; false when there is none.
	/// </summary>
	public static bool LoadBgImage(GameObject _obj, int _stadiumType)
	{
		Texture texture = Resources.Load(BG_IMAGE_PATH + _stadiumType) as Texture;
		if (texture == null)
		{
			return false;
		}
		return GameCommonManager.ChangeImage(_obj, texture, true);
	}

	public void Play(int _oldStadiumType, int _newStadiumType, Callback _callback)
	{
		LoadBgImage(eBgImage, _oldStadiumType);
		StartCoroutine(play(_newStadiumType, _callback));
	}

	private IEnumerator play(int _newStadiumType, Callback _callback)
	{
		yield return new WaitForSeconds(eShowTime);
		LoadBgImage(eBgImage, _newStadiumType);
		yield return new WaitForSeconds(eShowTime);
		if (_callback != null)
		{
			_callback(this);
		}
	}
}
