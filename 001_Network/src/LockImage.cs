/*
 * Locks the Image on this object as well as its children. Init saves the Image's sprite and color
 * before LockBase collects the children. Locked swaps in eSprite when one is set and applies
 * eLockedColor, and on unlock restores both, before base.Locked tints the children.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// ロックを掛けられるImageを実現するためのスクリプト
/// ロック時はイメージをロック時の画像と色に変更する
/// これをアタッチしているオブジェクト(Image)のロック時の色に変更する
/// </summary>
[RequireComponent(typeof(Image))]
public class LockImage : LockBase
{
	#region Member

	public Sprite	eSprite;

	protected Sprite m_baseSprite;
	protected Image m_img;

	#endregion
	#region Method
	protected override void OnDestroy(){
		eSprite = null;
		m_baseSprite = null;
		m_img = null;

		base.OnDestroy();
	}

	protected override void Init(){
		m_img = gameObject.GetComponent<Image>();
		m_baseSprite = m_img.sprite;
		m_baseColor = m_img.color;
		base.Init();
	}

	protected override void Locked(bool _lock){
		if(m_img == null){
			Init();
		}

		if(_lock){
			if(eSprite != null){
				m_img.sprite = eSprite;
			}
			m_img.color = eLockedColor;
		} else {
			if(eSprite != null){
				m_img.sprite = m_baseSprite;
			}
			m_img.color = m_baseColor;
		}

		base.Locked(_lock);
	}

	/// <summary>
	/// Only the restore color of this Image changes here; the Image shows the new color after its
	/// next unlock.
	/// </summary>
	public override void InitColor(Color _color){
		m_baseColor = _color;
		base.InitColor(_color);
	}
	#endregion
}
