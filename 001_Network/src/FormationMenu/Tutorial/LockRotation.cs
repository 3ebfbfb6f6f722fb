#pragma warning restore 0075,0067,0107
using UnityEngine;
using UnityEngine.UI;

namespace FormationMenu.Tutorial
{
	/// <summary>
	/// スクリーン回転ロック.
	/// </summary>
	[ExecuteInEditMode]
	public class LockRotation : MonoBehaviour
	{
		/// <summary>
		/// 回転モード
		/// </summary>
		public enum RotationMode
		{
			Euler,			//!< オイラー角
			Quaternion,		//!< クォータニオン
		}
		
		[TooltipAttribute("回転角度の指定モードです")]
		[SerializeField]
		protected RotationMode m_Mode = RotationMode.Euler;			//!< 回転角度を指定するモード

		[TooltipAttribute("オイラー角の指定です\n回転角度指定モードがEulerの場合のみ有効です")]
		[SerializeField]
		protected Vector3 m_Euler = Vector3.zero;					//!< 指定回転角度(オイラー角)

		[TooltipAttribute("クォータニオンの指定です\n回転角度指定モードがQuaternionの場合のみ有効です")]
		[SerializeField]
		protected Quaternion m_Quaternion = Quaternion.identity;	//!< 指定角度(Quaternion)

		/// <summary>
		/// 選択されている角度指定モード.
		/// </summary>
		/// <value>The mode.</value>
		public RotationMode Mode
		{
			set
			{
				this.m_Mode = value;
			}
			get
			{
				return this.m_Mode;
			}
		}

		/// <summary>
		/// オイラー角の指定.
		/// </summary>
		/// <value>The euler.</value>
		public Vector3 Euler
		{
			set
			{
				this.m_Euler = value;
			}
			get
			{
				return this.m_Euler;
			}
		}
		/// <summary>
		/// 指定クォータニオン.
		/// </summary>
		/// <value>The quaternion.</value>
		public Quaternion Quaternion
		{
			set
			{
				this.m_Quaternion= value;
			}
			get
			{
				return this.m_Quaternion;
			}
		}

		// LateUpdate is called once per frame
		protected virtual void LateUpdate ()
		{
			// In Quaternion mode the stored quaternion is applied unchanged; Euler mode overwrites
			// it every frame.
			switch( this.m_Mode)
			{
			case RotationMode.Euler:
				{
					//! オイラー角をクォータニオンに変換する
					this.m_Quaternion = Quaternion.Euler( this.m_Euler);
				}
				break;
			}
			
			//! クォータニオンで回転角度を設定する
			this.transform.rotation = this.m_Quaternion;
		}
	}
}
