/*
 * Locks a Toggle by disabling it and setting its normal-state color to eLockedColor. Init saves
 * the original normal color for unlocking, and LockBase then tints the children.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// ロックを掛けられるトグルボタンを実現するためのスクリプト
/// ロック時はボタンの当たり判定を消して、
/// これをアタッチしているオブジェクトのロック時の色に変更する
/// </summary>
[RequireComponent(typeof(Toggle))]
public class LockToggle : LockBase {
	#region Member

	protected Toggle m_tgl;

	#endregion
	#region Method
	/// <summary>
	/// Reapplies the current lock state. Unity also calls a method named Reset when the component
	/// is reset in the Editor.
	/// </summary>
	public void Reset(){
		Locked (mLocked);
	}

	protected override void Init(){
		m_tgl = gameObject.GetComponent<Toggle>();
		m_baseColor = m_tgl.colors.normalColor;
		base.Init();
	}

	protected override void Locked(bool _lock){
		if(m_tgl == null){
			Init();
		}

		m_tgl.enabled = !_lock;

		if(_lock){
			// ColorBlock is a struct, so the edited copy must be assigned back for the Toggle to
			// use the new color.
			var colors = m_tgl.colors;
			colors.normalColor = eLockedColor;
			m_tgl.colors = colors;
		} else {
			var colors = m_tgl.colors;
			colors.normalColor = m_baseColor;
			m_tgl.colors = colors;
		}

		base.Locked(_lock);
	}

	public override void InitColor(Color _color){
		m_baseColor = _color;
		base.InitColor(_color);
	}
	#endregion
}
