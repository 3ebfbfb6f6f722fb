/*
 * Moves a finger graphic down through its parent's height each frame. It follows a repeating
 * cosine ease, or, when m_IsOverrideAnimation is set, it uses an m_PositionRatio set from outside.
 */
#pragma warning restore 0075,0067,0107
using UnityEngine;

namespace FormationMenu.Tutorial
{
	/// <summary>
	/// 指のcosアニメ.
	/// </summary>
	[ExecuteInEditMode]
	public class FingerCosAnime : MonoBehaviour {
		[TooltipAttribute("アニメーションで上書きを行う。\nRatioをアニメーションで設定することで、指の移動範囲を動かします。")]
		[SerializeField]
		protected bool m_IsOverrideAnimation;	//!< アニメーションを無視して動かす
		[TooltipAttribute("動作を上書きする場合の座標位置")]
		[SerializeField]
		protected float m_PositionRatio;		//!< アニメーションを無視して動かす際の座標位置 (0～1)
		protected float m_StartTime;				
		
		// Use this for initialization
		protected virtual void Start () {
			m_StartTime = Time.time;
		}
		
		// Update is called once per frame
		protected virtual void LateUpdate () {
			var parentRect = this.transform.parent.GetComponent<RectTransform>();
			var pos = this.transform.localPosition;

			// t wraps over 0..π, so the ratio (1 - cos t) / 2 eases from 0 to 1 and then jumps
			// back to 0; at t = π/2 the ratio is 0.5.
			if( m_IsOverrideAnimation == false)
			{
				// 無限ループ用のパラメタ作成
				float t = Mathf.Repeat( Time.time - m_StartTime, Mathf.PI);

				// cosカーブを描くように指を動かす
				m_PositionRatio = -( Mathf.Cos( t) - 1) * 0.5f;	
			}

			// A ratio of 0 puts the finger at y 0 and a ratio of 1 at minus the parent's height.
			// For example, 0.5 in a parent 200 units tall gives y = -100.
			pos.y = -m_PositionRatio * parentRect.rect.size.y;
			this.transform.localPosition = pos;
		}
	}
}
