/*
 * Holds the ids that choose a person avatar's skin, hair, face, eyes, brows, mouth, beard and
 * body. Every id starts at 0 and body_size starts at 1. Clone builds a default instance and then
 * fills it through CopyFrom, so both paths copy the same fields.
 */
using System;
using Newtonsoft.Json;

[JsonSerializable]
public class PersonAvatarInfomation : System.ICloneable
{
	public int	skin_id = 0;			//	肌テクスチャＩＤ
	public int	hair_shape_id = 0;		//	髪（帽子）の形状ＩＤ
	public int	hair_color_id = 0;		//	髪（帽子）の色ＩＤ
	public int	hair_texture_id = 0;	//	髪（帽子）の質感ＩＤ
	public int	face_shape_id = 0;		//	顔の形状ＩＤ
	/// <summary>
	/// These two ids carry JsonNonSerialized, unlike their neighbours. CopyFrom still copies them,
	/// so a clone keeps their values.
	/// </summary>
	[JsonNonSerialized]	public int	face_all_id = 0;		//	顔の形状ＩＤ（デバッグ用処理）
	[JsonNonSerialized]	public int	nose_shape_id = 0;		//	鼻の形状ＩＤ（デバッグ用処理）
	public int	wrinkle_id = 0;			//	しわタイプＩＤ
	public int	eye_id = 0;
	public int	eyebrow_id = 0;			//	眉の形状ＩＤ
	public int	mouth_id = 0;
	public int	beard_id = 0;
	public int	body_id = 0;
	public int	body_size = 1;			// キャラ身長

	public override string ToString()
	{
		return JSONObject.toJson(this);
	}

	public object Clone()
	{
		PersonAvatarInfomation src = new PersonAvatarInfomation();
		src.CopyFrom(this);
		return src;
	}

	public void CopyFrom(PersonAvatarInfomation src)
	{
		// A null source is ignored, and every field keeps its current value.
		if (src == null)
			return;

		this.skin_id = src.skin_id;
		this.hair_shape_id = src.hair_shape_id;
		this.hair_color_id = src.hair_color_id;
		this.hair_texture_id = src.hair_texture_id;
		this.face_shape_id = src.face_shape_id;
		this.face_all_id = src.face_all_id;
		this.nose_shape_id = src.nose_shape_id;
		this.wrinkle_id = src.wrinkle_id;
		this.eye_id = src.eye_id;
		this.eyebrow_id = src.eyebrow_id;
		this.mouth_id = src.mouth_id;
		this.beard_id = src.beard_id;
		this.body_id = src.body_id;
		this.body_size = src.body_size;
	}
}
