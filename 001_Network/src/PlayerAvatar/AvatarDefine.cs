using UnityEngine;

namespace PlayerAvatar
{
    /// <summary>
    /// Shared constants and enums for building player avatars. The five int fields at the top are
    /// not readonly and have no initializer, so they stay 0 until other code assigns them; anything
    /// using them as divisors or sizes must run after that assignment.
    /// </summary>
    public static class AvatarDefine
    {
        /// <summary>
        /// テクスチャ内のひらがな個数
        /// </summary>
        public static int NUMBER_TEX_LENGTH;

        /// <summary>
        /// テクスチャ内の「１」の左下x座標
        /// </summary>
        public static int NUMBER_TEX_POS_X;

        /// <summary>
        /// テクスチャ内の「１」の左下y座標
        /// </summary>
        public static int NUMBER_TEX_POS_Y;

        /// <summary>
        /// 「00」〜「99」の数字を指定できます。
        /// </summary>
        public static int MODEL_SIZE_NUM;

        /// <summary>
        /// テクスチャ内のひらがなサイズ（縦横）(PIX)
        /// </summary>
        public static int ATLAS_PIX_LENGTH;

        /// <summary>
        /// プレイヤーのResources配下のパス.
        /// </summary>
        public static readonly string RESOURCE_PREFAB_PATH = "Common/Player/";

        /// <summary>
        /// プレイヤーのテクスチャResources配下のパス.
        /// </summary>
        public static readonly string RESOURCE_TEXTURE_PATH = "Common/Player/Texture/";

        /// <summary>
        /// 背番号のテクスチャのデザインのindex
        /// </summary>
        public static readonly int[,] BODY_MATERIAL_TEXTURE_DESIGN_KIND =
        {
            {9999, 10099, 10101, 10074, 9999, 9999, 4},
            {9999, 10060, 10057, 10029, 9999, 9999, 4},
        };

        /// <summary>
        /// 背番号のテクスチャのカラーのindex
        /// </summary>
        public static readonly int[,] BODY_MATERIAL_TEXTURE_COLOR_KIND =
        {
            {0, 40, 40, 40, 40, 0, 0},
            {0, 40, 40, 40, 40, 40, 0},
        };

        /// <summary>
        /// ダミー値が入ります
        /// </summary>
        private static readonly int DUMMY_MAX = 99999;

        /// <summary>
        /// デザインの種類.
        /// </summary>
        public static readonly int HAIR_MESH_KIND = DUMMY_MAX;
        /// <summary>
        /// マテリアルの種類.
        /// </summary>
        public static readonly int HAIR_TEXTURE_KIND = 3;
        /// <summary>
        /// デザインの種類.
        /// </summary>
        public static readonly int HEAD_MESH_KIND = DUMMY_MAX;
        /// <summary>
        /// デザインの種類.
        /// </summary>
        public static readonly int NOSE_MESH_KIND = 1;
        /// <summary>
        /// マテリアルの種類.
        /// </summary>
        public static readonly int[] FACE_PART_TEXTURE_KIND = { 100, DUMMY_MAX, DUMMY_MAX, DUMMY_MAX, DUMMY_MAX, DUMMY_MAX };

        /// <summary>
        /// 背番号の種類.
        /// </summary>
        public static readonly int UNIFORM_NUMBER_KIND = 11;
        /// <summary>
        /// 背番号の入力可能な最小値
        /// </summary>
        public static readonly int UNIFORM_NUMBER_MIN = 1;
        /// <summary>
        /// 背番号の入力可能な最大値
        /// </summary>
        public static readonly int UNIFORM_NUMBER_MAX = 99;

        /// <summary>
        /// バーコードの髪の毛の種類.
        /// </summary>
        public static readonly int BARCODE_HAIR_MESH_KIND = 10;
        /// <summary>
        /// バーコードの顔の種類.
        /// </summary>
        public static readonly int BARCODE_HEAD_MESH_KIND = 2;
        /// <summary>
        /// マテリアルの種類.
        /// </summary>
        public static readonly int[] BARCODE_FACE_PART_TEXTURE_KIND = { 9, 7, 10, 11, 10, 7 };

        /// <summary>
        /// アウェイモードのシャツのインデックス
        /// </summary>
        public static readonly int AWAY_UNIFORM_FIELD_SHIRT = 15;

        /// <summary>
        /// アウェイモードのシャツのインデックス
        /// </summary>
        public static readonly int AWAY_UNIFORM_KEEPER_SHIRT = 0;

        /// <summary>
        /// アウェイモードのパンツのインデックス
        /// </summary>
        public static readonly int AWAY_UNIFORM_PANTS = 0;

        /// <summary>
        /// L 大サイズ
        /// </summary>
        public static readonly System.Single LARGE_PLAYER_SIZE = 1.05f;

        /// <summary>
        /// S 小サイズ
        /// </summary>
        public static readonly System.Single SMALL_PLAYER_SIZE = 0.95f;

        /// <summary>
        /// Shader.Find looks shaders up by these exact names, so a shader that is renamed or left
        /// out of the build makes the lookup return null. Head and body share one legacy
        /// self-illuminated shader, while hair uses Standard.
        /// </summary>
        public static readonly string HAIR_SHADER_NAME = "Standard";

        /// <summary>
        /// Kept as a separate field from BODY_SHADER_NAME even though the value is the same, so
        /// head and body can be switched to different shaders on their own.
        /// </summary>
        public static readonly string HEAD_SHADER_NAME = "Legacy Shaders/Self-Illumin/Diffuse";

        /// <summary>
        /// Two rows with seven columns each, and BODY_MATERIAL_TEXTURE_COLOR_KIND has the same
        /// shape. Code that indexes one table by row and column indexes the other the same way, so
        /// a column added to one must be added to both.
        /// </summary>
        public static readonly string BODY_SHADER_NAME = "Legacy Shaders/Self-Illumin/Diffuse";

        /// <summary>
        /// 髪の毛のResources配下のマテリアルまでのパス.
        /// </summary>
        public static readonly string HAIR_MATERIAL_PATH = "Materials/Player/hair";
        /// <summary>
        /// FaceLookMaterialResources配下のマテリアルまでのパス.
        /// </summary>
        public static readonly string FACE_LOOK_MATERIAL_PATH = RESOURCE_PREFAB_PATH + "FaceLook/" + "PlayerFaceLookMat";
        /// <summary>
        /// FaceLookShader
        /// </summary>
        public static readonly string FACE_LOOK_SHADER_NAME = "Custom/PlayerFaceLook";
        /// <summary>
        /// FaceLookSmileEyeTex
        /// </summary>
        public static readonly string FACE_LOOK_TEX_SMILE_EYE_NAME = RESOURCE_PREFAB_PATH + "FaceLook/" + "face_look_tex_smile_eye";
        /// <summary>
        /// FaceLookSmileMouthTex
        /// </summary>
        public static readonly string FACE_LOOK_TEX_SMILE_MOUTH_NAME = RESOURCE_PREFAB_PATH + "FaceLook/" + "face_look_tex_smile_mouth";
        /// <summary>
        /// FaceLookSadEyeTex
        /// </summary>
        public static readonly string FACE_LOOK_TEX_SAD_EYE_NAME = RESOURCE_PREFAB_PATH + "FaceLook/" + "face_look_tex_sad_eye";
        /// <summary>
        /// FaceLookSadMouthTex
        /// </summary>
        public static readonly string FACE_LOOK_TEX_SAD_MOUTH_NAME = RESOURCE_PREFAB_PATH + "FaceLook/" + "face_look_tex_sad_mouth";
        /// <summary>
        /// FaceSpeakingアニメーションの時間
        /// </summary>
        public static readonly float FACE_LOOK_ANIM_DURATION_SCOUT = 0.2f;

        #region EnmType

        /// <summary>
        /// ボディタイプ
        /// </summary>
        public enum BodyModelType
        {
            /// <summary>ノーマル</summary>
            NORMAL = 0,
            /// ユニーク
            UNIQUE
        }

        /// <summary>
        /// 顔のタイプ
        /// </summary>
        public enum FaceLookType
        {
            /// ノーマル
            NORMAL = 0,
            /// スマイル
            SMILE,
            /// <summary>
            /// Both the enum and the FACE_LOOK_TEX_* paths cover only SMILE and SAD; NORMAL has no
            /// texture path of its own. A new value added here needs its own eye and mouth paths
            /// alongside those.
            /// </summary>
            SAD

        }

        /// <summary>
        /// 体型のサイズ
        /// </summary>
        public enum ModelSize
        {
            /// <summary>小</summary>
            Small = 0,
            /// <summary>中</summary>
            Medium,
            /// <summary>大</summary>
            Large
        }
        #endregion
    }
}
