using System;
using UnityEngine;

/// <summary>
/// Globe map location: rotation, camera zoom and target area colour.
/// </summary>
public class EarthLocationData : DataBase.DataBasis
{
	/// <summary>
	/// 4:惑星データID
	/// </summary>
	public readonly int id;

	/// <summary>
	/// 5:ターゲットエリア有無
	/// </summary>
	public readonly string target_area_image;

	/// <summary>
	/// 6:インゲームt表示用アセットバンドルナンバー
	/// </summary>
	public readonly int target_area_image_assetbundle_no;


	/// <summary>
	/// 7:回転させる地球データ X
	/// </summary>
	public readonly float earth_rotation_x;

	/// <summary>
	/// 8:回転させる地球データ Y
	/// </summary>
	public readonly float earth_rotation_y;

	/// <summary>
	/// 9:回転させる地球データ Z
	/// </summary>
	public readonly float earth_rotation_z;

	/// <summary>
	/// 10:ズームさせる地球データ
	/// </summary>
	public readonly float camera_field_of_view;

	/// <summary>
	/// 11:ターゲットエリアの色味 RED
	/// </summary>
	public readonly int target_red;

	/// <summary>
	/// 12:ターゲットエリアの色味 GREEN
	/// </summary>
	public readonly int target_green;

	/// <summary>
	///  13:ターゲットエリアの色味 BLUE
	/// </summary>
	public readonly int target_blue;

	#region non
	/// <summary>
	/// ターゲットカラー
	/// </summary>
	[NonSerialized]
	private Color32 m_targetColor;
	public Color32 TargetColor { get { return m_targetColor; } }

	/// <summary>
	/// 回転データ
	/// </summary>
	[NonSerialized]
	private Vector3 m_rotation;
	public Vector3 Rotation { get { return m_rotation; } }
	#endregion

	#region Path
	/// <summary>
	/// {0} takes target_area_image_assetbundle_no, for example 3 gives "career_area_mask3".
	/// </summary>
	public static readonly string MASK_ASSET_PATH = "career_area_mask{0}";
	#endregion

	public EarthLocationData(){}

	public string AssetFolderName
	{
		get { return string.Format(MASK_ASSET_PATH, this.target_area_image_assetbundle_no); }
	}


	/// <summary>
	/// Must run before TargetColor or Rotation is read, otherwise both stay zero.
	/// </summary>
	public override void AfterSetup()
	{
		// The byte cast keeps only the low 8 bits, so the columns should be 0..255. For example,
		// 256 becomes 0.
		m_targetColor.r = (byte)this.target_red;
		m_targetColor.g = (byte)this.target_green;
		m_targetColor.b = (byte)this.target_blue;
		// Alpha is fixed to fully opaque.
		m_targetColor.a = 255;
		
		m_rotation.x = this.earth_rotation_x;
		m_rotation.y = this.earth_rotation_y;
		m_rotation.z = this.earth_rotation_z;
	}
}
