/*
 * Adds a label Text to the Button lock. Init keeps the first active Text on this object or its
 * children, with its color, and Locked recolors that Text before LockButton disables the Button
 * and tints the rest.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// ロックが掛けられる文字入りボタンを実現するためのスクリプト
/// ロック時はボタンの当たり判定を消して、
/// これをアタッチしているオブジェクト(Image)のロック時の色に変更する
/// ボタン内に含まれているTextのロック時も色を変更する
/// </summary>
[RequireComponent(typeof(Button))]
public class LockLabelButton : LockButton {
	#region Member
	protected Text m_text;
	protected Color m_baseTextColor;
	#endregion


	#region Method
	protected override void Init(){
		Text text = gameObject.GetComponentInChildren<Text>();
		if(text != null){
			m_text = text;
			m_baseTextColor = m_text.color;
		}
		base.Init();
	}


	protected override void Locked(bool _lock){
		if(m_text != null){
			if(_lock){
				m_text.color = eLockedColor;
			} else {
				m_text.color = m_baseTextColor;
			}
		}

		// base.Locked runs after the label is set, so if this Text is also in LockBase's child
		// list, the child entry's stored color is the one left on it.
		base.Locked(_lock);
	}
	#endregion
}
