/*
 * Pairs the RawImage lock with a Button. Locking disables the Button so it ignores clicks, and
 * LockRawImage then handles the texture and tint of the image and its children.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// ロックを掛けられるボタンを実現するためのスクリプト
/// ロック時はボタンの当たり判定を消して、
/// これをアタッチしているオブジェクト(RawImage)のロック時の色に変更する
/// </summary>
[RequireComponent(typeof(Button))]
public class LockRawImageButton : LockRawImage {
	#region Member

	protected Button m_btn;

	#endregion
	#region Method
	protected override void Init(){
		m_btn = gameObject.GetComponent<Button>();
		base.Init();
	}

	protected override void Locked(bool _lock){
		if(m_btn == null){
			Init();
		}

		m_btn.enabled = !_lock;

		base.Locked(_lock);
	}
	#endregion
}
