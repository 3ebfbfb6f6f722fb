/*
 * Holds one player's look as flat mesh ids and per-part texture arrays. It converts to and from
 * the person, uniform and player records used elsewhere, and AvatarObject builds the model from
 * it. Every copy or set method first calls IsValidStruct and silently does nothing when an array
 * is missing or has the wrong length. The indexed writes it guards would otherwise throw. IsValid
 * adds range checks on top of that structural check.
 */
using UnityEngine;

namespace PlayerAvatar
{
	[System.Serializable]
	public class AvatarInfomation
	{
		// Matches the expectations of Texture2D.GetPixels32().
		public Color32[] bodyTextureArray;

		public PlayerType playerType = PlayerType.GoalKeeper;

		// Texture
		public int[] bodyPartTextureDesign = new int[(int)BodyPart.Kind];
		public int[] bodyPartTextureColor = new int[(int)BodyPart.Kind];
		public int bodyMesh = 0;
		public int headMesh = 0;
		public int noseMesh = 0;
		public int[] facePartTexture = new int[(int)FacePart.Kind];
		public int hairMesh = 0;
		public int hairTexture = 0;
		public int hairColor = 0;

		public int uniformNumber = 1;

		public int footballer_id = 0;
		public int face_all_id = 0;

		/// <summary>
		/// True when the last decimal digit of bodyMesh is 1, for example 21 gives true and 20
		/// gives false. C# remainder keeps the sign, so -11 % 10 is -1 and gives false.
		/// AvatarObject skips building the body atlas for such models.
		/// </summary>
		public bool IsUniqueBodyModel {
			get {
				return (bodyMesh % 10) == 1; // 1, 11, 21, 31, ...
			}
		}

		public int mBodySize = 1;
		/// <summary>
		/// When set, AvatarObject builds with the generator's dummy hair, head and textures instead
		/// of loading them by id.
		/// </summary>
		public bool m_dummyPlayer = false;

		public AvatarInfomation()
		{
		}
		public AvatarInfomation(AvatarInfomation src){
			CopyFrom(src);
		}

		/// <summary>
		/// Runs the structural check first, so the indexed reads below cannot go out of range. Only
		/// playerType, the head, nose and face-part ids, the hair mesh and the uniform number are
		/// range-checked, each upper bound exclusive. For the uniform number, both MIN and MAX are
		/// allowed.
		/// </summary>
		public bool IsValid()
		{
			if (IsValidStruct() == false) {
				return false;
			}
			if (System.Enum.IsDefined (typeof(PlayerType), playerType) == false) {
				// PlayerTypeが定められていない。
				return false;
			}
			// Enum.IsDefined accepts the Kind member, so it has to be rejected here on its own.
			if (playerType == PlayerType.Kind) {
				return false;
			}
			if (headMesh < 0 || AvatarDefine.HEAD_MESH_KIND <= headMesh) {
				// 頭メッシュの範囲外
				return false;
			}
			if (noseMesh < 0 || AvatarDefine.NOSE_MESH_KIND <= noseMesh) {
				return false;
			}
			// Each face part has its own upper bound, taken from FACE_PART_TEXTURE_KIND at the
			// same index.
			for (int i = 0; i < facePartTexture.Length; i++) {
				int face_part_texture = facePartTexture [i];
				int face_part_texture_kind = AvatarDefine.FACE_PART_TEXTURE_KIND [i];
				if (face_part_texture < 0 || face_part_texture_kind <= face_part_texture) {
					return false;
				}
			}
			if (hairMesh < 0 || AvatarDefine.HAIR_MESH_KIND <= hairMesh) {
				// 髪メッシュの範囲外
				return false;
			}
			if (uniformNumber < AvatarDefine.UNIFORM_NUMBER_MIN || AvatarDefine.UNIFORM_NUMBER_MAX < uniformNumber) {
				return false;
			}
			// The first entry of each array is compared, and any mismatch rejects the whole
			// record.
			if (facePartTexture [0] != bodyPartTextureDesign [0]) {
				// 顔の肌
				// 体の肌
				// 一致しない
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns false for a null array or for one whose length differs from its enum's Kind
		/// count. No values are checked here.
		/// </summary>
		public bool IsValidStruct()
		{
			// ARRAYの長さが違う
			if (bodyPartTextureDesign == null) {
				return false;
			}
			if (bodyPartTextureDesign.Length != (int)BodyPart.Kind) {
				return false;
			}
			if (bodyPartTextureColor == null) {
				return false;
			}
			if (bodyPartTextureColor.Length != (int)BodyPart.Kind) {
				return false;
			}
			if (facePartTexture == null) {
				return false;
			}
			if (facePartTexture.Length != (int)FacePart.Kind) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Does nothing when src is null or when either side fails the structural check. The three
		/// id arrays are copied element by element into this object's own arrays, so later edits to
		/// src do not reach them.
		/// </summary>
		public void CopyFrom(AvatarInfomation src)
		{
			if (src == null) {
				return;
			}
			if (src.IsValidStruct() == false) {
				// ARRAYの長さがおかしいので、コピーしない。
				return;
			}
			if (IsValidStruct() == false) {
				// ARRAYの長さがおかしいので、コピーしない。
				return;
			}
			this.playerType = src.playerType;
			src.bodyPartTextureDesign.CopyTo (this.bodyPartTextureDesign, 0);
			src.bodyPartTextureColor.CopyTo (this.bodyPartTextureColor, 0);
			this.bodyMesh = src.bodyMesh;
			this.headMesh = src.headMesh;
			this.noseMesh = src.noseMesh;
			src.facePartTexture.CopyTo (this.facePartTexture, 0);
			this.hairMesh = src.hairMesh;
			this.hairTexture = src.hairTexture;
			this.hairColor = src.hairColor;
			this.uniformNumber = src.uniformNumber;
			this.footballer_id = src.footballer_id;
			this.face_all_id = src.face_all_id;
			// Assigned by reference, so both instances then share the same Color32 array.
			this.bodyTextureArray = src.bodyTextureArray;
			this.mBodySize = src.mBodySize;
			this.m_dummyPlayer = src.m_dummyPlayer;
		}

		/// <summary>
		/// Applies the person part, then the uniform part. The uniform part also sets playerType.
		/// Then it sets the number and footballer id.
		/// </summary>
		public void SetInfomation( PlayerAvatarInfomation src, Color32[] _uniform_texture)
		{
			if (src == null) {
				return;
			}
			if (IsValidStruct() == false) {
				// ARRAYの長さがおかしいので、コピーしない。
				return;
			}
			SetInfomation (src.person);
			SetInfomation (src.uniform, _uniform_texture);
			this.uniformNumber = src.number;
			this.footballer_id = src.footballer_id;
		}
		public void SetInfomation(UniformAvatarInfomation src, Color32[] _uniformImage)
		{
			if (src == null) {
				return;
			}
			if (IsValidStruct() == false) {
				// ARRAYの長さがおかしいので、コピーしない。
				return;
			}
			// The cast is not checked here; an undefined value is caught only by IsValid.
			this.playerType = (PlayerType)src.player_type;
			bodyPartTextureDesign [(int)BodyPart.Shirt] = src.shirt_id;
			bodyPartTextureColor [(int)BodyPart.Shirt] = src.shirt_color_id;
			bodyPartTextureDesign [(int)BodyPart.Pants] = src.pants_id;
			bodyPartTextureColor [(int)BodyPart.Pants] = src.pants_color_id;
			bodyPartTextureDesign [(int)BodyPart.Socks] = src.socks_id;
			bodyPartTextureColor [(int)BodyPart.Socks] = src.socks_color_id;
			bodyPartTextureDesign [(int)BodyPart.Shoes] = src.shoes_id;
			bodyPartTextureColor [(int)BodyPart.Shoes] = src.shoes_color_id;
			bodyPartTextureDesign [(int)BodyPart.Gloves] = src.gloves_id;
			bodyPartTextureColor [(int)BodyPart.Gloves] = src.gloves_color_id;
			bodyPartTextureDesign [(int)BodyPart.Number] = src.number_id;
			// カラー指定不要だが、ハッシュ値的に一定の値を代入しておく。
			bodyPartTextureColor [(int)BodyPart.Number] = 0;

			// Stored by reference, not copied.
			bodyTextureArray = _uniformImage;
		}

		/// <summary>
		/// Picks the goalkeeper or field-player body texture from the position. The SetInfomation
		/// call assigns playerType from src.player_type, so playerType is overwritten afterwards to
		/// match the position.
		/// </summary>
		public void SetInfomation(UniformAvatarInfomation src, A.FootballerPosition fbType)
		{
			Color32[] 	body_tex;
			PlayerType	player_type;

			if( fbType == A.FootballerPosition.FB_GOALKEEPER ){
				body_tex	= GameStateManager.mBodyTextureManager.GetGoalKeeperBodyTexture(false);
				player_type = PlayerType.GoalKeeper;
			} else {
				body_tex	= GameStateManager.mBodyTextureManager.GetFeildPlayerBodyTexture(false);
				player_type = PlayerType.FieldPlayer;
			}

			SetInfomation(src, body_tex );
			playerType = player_type;
		}


		public void SetInfomation(PersonAvatarInfomation src)
		{
			if (src == null) {
				return;
			}
			if (IsValidStruct() == false) {
				// ARRAYの長さがおかしいので、コピーしない。
				return;
			}
			// skin_id is written both to the body skin slot and to the face base slot below.
			bodyPartTextureDesign [(int)BodyPart.Skin] = src.skin_id;
			bodyPartTextureColor [(int)BodyPart.Skin] = 0;
			bodyMesh = src.body_id;
			headMesh = src.face_shape_id;
			noseMesh = src.nose_shape_id;
			facePartTexture[(int)FacePart.Base] = src.skin_id;
			facePartTexture[(int)FacePart.Wrinkle] = src.wrinkle_id;
			facePartTexture[(int)FacePart.Eye] = src.eye_id;
			facePartTexture[(int)FacePart.Eyebrow] = src.eyebrow_id;
			facePartTexture[(int)FacePart.Mouth] = src.mouth_id;
			facePartTexture[(int)FacePart.Beard] = src.beard_id;
			hairMesh = src.hair_shape_id;
			hairTexture = src.hair_texture_id;
			hairColor = src.hair_color_id;
			face_all_id = src.face_all_id;
			mBodySize = src.body_size;
		}

		public void SetInfomationDummy()
		{
			m_dummyPlayer = true;
		}

		/// <summary>
		/// Returns null when the arrays are malformed. footballer_id is not written into the
		/// result.
		/// </summary>
		public PlayerAvatarInfomation GetPlayerAvatarInfomation(){
			if (IsValidStruct() == false) {
				// ARRAYの長さがおかしいので、失敗。
				return null;
			}
			PlayerAvatarInfomation pai = new PlayerAvatarInfomation ();
			pai.uniform = this.GetUniformAvatarInfomation ();
			pai.person = this.GetPersonAvatarInfomation ();
			pai.number = this.uniformNumber;
			return pai;
		}

		public UniformAvatarInfomation GetUniformAvatarInfomation(){
			if (IsValidStruct() == false) {
				// ARRAYの長さがおかしいので、失敗。
				return null;
			}
			UniformAvatarInfomation uai = new UniformAvatarInfomation ();
			// Only the uniform parts are exported. The skin slot and the Number colour stay out of
			// this record.
			uai.player_type = (PlayerAvatarType)playerType;
			uai.shirt_id      = bodyPartTextureDesign[(int)BodyPart.Shirt];
			uai.shirt_color_id= bodyPartTextureColor [(int)BodyPart.Shirt];
			uai.pants_id      = bodyPartTextureDesign[(int)BodyPart.Pants];
			uai.pants_color_id= bodyPartTextureColor [(int)BodyPart.Pants];
			uai.socks_id      = bodyPartTextureDesign[(int)BodyPart.Socks];
			uai.socks_color_id= bodyPartTextureColor [(int)BodyPart.Socks];
			uai.shoes_id      = bodyPartTextureDesign[(int)BodyPart.Shoes];
			uai.shoes_color_id= bodyPartTextureColor [(int)BodyPart.Shoes];
			uai.gloves_id     = bodyPartTextureDesign[(int)BodyPart.Gloves];
			uai.gloves_color_id= bodyPartTextureColor[(int)BodyPart.Gloves];
			uai.number_id     = bodyPartTextureDesign[(int)BodyPart.Number];
			return uai;
		}
		public PersonAvatarInfomation GetPersonAvatarInfomation(){
			if (IsValidStruct() == false) {
				// ARRAYの長さがおかしいので、失敗。
				return null;
			}
			PersonAvatarInfomation pai = new PersonAvatarInfomation ();
			pai.skin_id        = bodyPartTextureDesign[(int)BodyPart.Skin];
			pai.body_id        = bodyMesh;
			pai.face_shape_id  = headMesh;
			pai.nose_shape_id  = noseMesh;
			// This value of skin_id, taken from the face base slot, replaces the one read from the
			// body skin slot above.
			pai.skin_id       = facePartTexture[(int)FacePart.Base];
			pai.wrinkle_id    = facePartTexture[(int)FacePart.Wrinkle];
			pai.eye_id        = facePartTexture[(int)FacePart.Eye];
			pai.eyebrow_id    = facePartTexture[(int)FacePart.Eyebrow];
			pai.mouth_id      = facePartTexture[(int)FacePart.Mouth];
			pai.beard_id      = facePartTexture[(int)FacePart.Beard];
			pai.hair_shape_id  = hairMesh;
			pai.hair_color_id  = hairColor;
			pai.hair_texture_id= hairTexture;
			pai.face_all_id    = face_all_id;
			pai.body_size  	  = mBodySize;

			return pai;
		}
	}
}
