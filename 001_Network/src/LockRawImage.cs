/*
 * RawImage counterpart of the Image lock. Init saves the RawImage's texture and color before
 * LockBase gathers the children. Locked swaps in eTexture when one is set and applies
 * eLockedColor, putting back the saved texture and color on unlock, and then lets LockBase tint
 * the children.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// ロックを掛けられるRawImageを実現するためのスクリプト
/// ロック時はイメージをロック時の画像と色に変更する
/// これをアタッチしているオブジェクト(RawImage)のロック時の色に変更する
/// </summary>
[RequireComponent(typeof(RawImage))]
public class LockRawImage : LockBase {
	#region Member
	public Texture	eTexture;

	protected Texture m_baseTexture;
	protected RawImage m_img;
	#endregion


	#region Method
	protected override void Init(){
		m_img = gameObject.GetComponent<RawImage>();
		m_baseTexture = m_img.texture;
		m_baseColor = m_img.color;
		base.Init();
	}

	protected override void Locked(bool _lock){
		if(m_img == null){
			Init();
		}

		if(_lock){
			if(eTexture != null){
				m_img.texture = eTexture;
			}
			m_img.color = eLockedColor;
		} else {
			if(eTexture != null){
				m_img.texture = m_baseTexture;
			}
			m_img.color = m_baseColor;
		}

		base.Locked(_lock);
	}

	/// <summary>
	/// Changes only the restore color here; the RawImage itself takes the new color on its next
	/// unlock.
	/// </summary>
	public override void InitColor(Color _color){
		m_baseColor = _color;
		base.InitColor(_color);
	}
	#endregion
}
