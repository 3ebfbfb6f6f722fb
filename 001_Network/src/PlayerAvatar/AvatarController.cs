/*
 * Owns one generated avatar model as a child object and passes visibility, animation, uniform and
 * facial-expression requests to it, doing nothing when no model exists. Static helpers create
 * controllers and clone them with their model data. Another helper copies legacy motion clips from
 * a local asset bundle into the players' Animations of the running match. Generation is tracked
 * per access flag: Generate adds a flag and CleanAvatar removes one, destroying the model only
 * when no flag remains. Face-look settings come from per-footballer integers decoded digit by
 * digit into offsets and a distortion ratio, applied at once or animated by a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using ApplicationExtensionMethods;

namespace PlayerAvatar
{
    /// <summary>
    /// Avatarコントローラクラス
    /// MonoBehaviourを継承した唯一のAvatar制御関連クラス
    /// </summary>
    public class AvatarController : MonoBehaviour
    {
        public static readonly string NAME_AVATAR = "PlayerAvatar";

        public static readonly string LEGACY_ASSETBUNDLE = "motion_legacy";
        public static readonly string LEGACY_MODEL_MOTION = "ModelMotion";

        /// <summary>
        /// Scales the decoded distortion level; for example, a level of 99 becomes 99 * 0.2 / 100,
        /// about 0.198.
        /// </summary>
        private static readonly float			SHADER_DISTORTION_RATIO_MAX	= 0.2f;	// 変形する量。実際は 0 ～ 1.0。値が大きいほど変形すると考える
        /// <summary>
        /// Divisor that turns a digit's distance from DISTORTION_OFFSET_LEVEL_DEF into an offset,
        /// so each step is 1/64.
        /// </summary>
        private static readonly int			    DISTORTION_TEXTURE_SIZE		= 64;
        /// <summary>
        /// Digit value that maps to zero offset; smaller digits give negative offsets and larger
        /// ones positive.
        /// </summary>
        private static readonly int				DISTORTION_OFFSET_LEVEL_DEF	= 4;

        /// <summary>
        /// ADD is added to the ones digit and MAG multiplies the sum, with separate pairs for eyes
        /// (E) and mouth (M).
        /// </summary>
        private static readonly int				DISTORTION_LEVEL_ADD_E		= 4;	// 加算値。応援指定が行われた場合、指定値に何か加算する値を取得する為の
        private static readonly int				DISTORTION_LEVEL_MAG_E		= 9;	// 増幅値(マイナスの場合は減少)
        private static readonly int				DISTORTION_LEVEL_ADD_M		= 4;	// 加算値。応援指定が行われた場合、指定値に何か加算する値を取得する為の
        private static readonly int				DISTORTION_LEVEL_MAG_M		= 8;

        protected AvatarInfomation m_infomation = new AvatarInfomation();
        /// <summary>
        /// The setter copies through CopyFrom into the existing object instead of swapping the
        /// reference.
        /// </summary>
        public AvatarInfomation mInfomation
        {
            get { return m_infomation; }
            set { m_infomation.CopyFrom(value); }
        }
        private AvatarObject m_avatar = null;
        /// <summary>
        /// Bits of AccessFlag for which Generate has been called and CleanAvatar not yet.
        /// </summary>
        private AccessFlag m_GenerateFlag;
        private Coroutine m_faceLookCoroutine = null;
        /// <summary>
        /// Static, so one value is shared by all controllers: the Animation of the motion copy made
        /// by LoadMotion2, kept until DestroyMotion.
        /// </summary>
        private static Animation m_animetionData;
        public void Awake()
        {
        }
        /// <summary>
        /// Returns the ModelMotion prefab from the locally loaded bundle, or null when the bundle
        /// can't be obtained.
        /// </summary>
        private static GameObject getMatchMotionData()
        {
            AssetBundle baseAssetBundleMotion = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(LEGACY_ASSETBUNDLE);
            if (baseAssetBundleMotion != null)
            {
                // Animationクリップ取得用
                var motion_data = baseAssetBundleMotion.LoadAsset<GameObject>(LEGACY_MODEL_MOTION);
                return motion_data;
            }
            return null;
        }
        /// <summary>
        /// Expects a TheGame in the scene. Clips go to the player team's field players, non-null
        /// substitutes and goalkeeper, and to the opposing team's field players and goalkeeper;
        /// opposing substitutes are not visited.
        /// </summary>
        public static void LoadMotion2()
        {
            var motion_src = getMatchMotionData();
            // Without the motion bundle, nothing is instantiated or copied.
            if (motion_src == null) return;

            GameObject motion_data = Instantiate<GameObject>(motion_src);

            m_animetionData = motion_data.GetComponent<Animation>();
            Animation src = m_animetionData;
            Animation dest = null;
            Player playerComponent = null;

            TheGame TG = FindObjectOfType(typeof(TheGame)) as TheGame;

            int i = 0;
            if (TG.m_PlayerTeam != null)
            {
                for (i = 0; i < TG.m_PlayerTeam.mFieldPlayers.Length; i++)
                {
                    playerComponent = TG.m_PlayerTeam.mFieldPlayers[i].GetComponent<Player>();
                    dest = playerComponent.GetAnimation();
                    setUpMotion(src, dest);
                }
                for (i = 0; i < TG.m_PlayerTeam.mSubPlayers.Length; i++)
                {
                    if (TG.m_PlayerTeam.mSubPlayers[i] == null)
                        continue;

                    playerComponent = TG.m_PlayerTeam.mSubPlayers[i].GetComponent<Player>();
                    dest = playerComponent.GetAnimation();
                    setUpMotion(src, dest);
                }
                playerComponent = TG.m_PlayerTeam.mGoalKeeper.GetComponent<Player>();
                dest = playerComponent.GetAnimation();
                setUpMotion(src, dest);
            }

            if (TG.m_OpposingTeam != null)
            {
                for (i = 0; i < TG.m_OpposingTeam.mFieldPlayers.Length; i++)
                {
                    playerComponent = TG.m_OpposingTeam.mFieldPlayers[i].GetComponent<Player>();
                    dest = playerComponent.GetAnimation();
                    setUpMotion(src, dest);
                }
                playerComponent = TG.m_OpposingTeam.mGoalKeeper.GetComponent<Player>();
                dest = playerComponent.GetAnimation();
                setUpMotion(src, dest);
            }

            // The instantiated copy only serves as a clip source and is destroyed once every
            // target has been given its clips.
            Destroy(motion_data);
        }

        private static void setUpMotion(Animation fromAnime, Animation distAnime)
        {
            if (fromAnime == null || distAnime == null) { return; }

            // AnimationClipを取得し各Animationコンポーネントへ登録
            for (AnimationId a = AnimationId.F_Stand; a < AnimationId.Kind; ++a)
            {
                string label = a.GetLabel();
                AnimationState state = fromAnime[label];
                if (state != null)
                {
                    distAnime.AddClip(fromAnime.GetClip(label), label);
                }
            }
        }
        public static void DestroyMotion()
        {
            if (m_animetionData != null)
            {
                GameObject.Destroy(m_animetionData.gameObject);
                m_animetionData = null;
            }
            // Runs even when nothing was stored, releasing assets that are no longer referenced.
            Resources.UnloadUnusedAssets();
        }
        /// <summary>
        /// The controller lives on a new empty GameObject; with isGenerate false, the model waits
        /// for a later Generate call.
        /// </summary>
        public static AvatarController Create(AvatarInfomation info, bool isGenerate, bool isAsync = false)
        {
            GameObject gObj = new GameObject();
            AvatarController avatarCtrl = gObj.AddComponent<AvatarController>();

            avatarCtrl.m_infomation.CopyFrom(info);

            if (isGenerate)
            {
                avatarCtrl.Generate(isAsync);
            }
            return avatarCtrl;
        }
        /// <summary>
        /// Uses dummy information plus the given uniform, and always generates synchronously under
        /// the Normal flag.
        /// </summary>
        public static AvatarController CreateDummy(UniformAvatarInfomation uniform = null, Color32[] uniformImage = null)
        {
            GameObject gObj = new GameObject();
            AvatarController avatarCtrl = gObj.AddComponent<AvatarController>();

            AvatarInfomation info = new AvatarInfomation();
            info.SetInfomationDummy();
            info.SetInfomation(uniform, uniformImage);
            avatarCtrl.m_infomation.CopyFrom(info);

            avatarCtrl.Generate(false);

            return avatarCtrl;
        }

        public bool IsBuiltModel
        {
            // True only when a model exists and reports itself built.
            get { return m_avatar != null && m_avatar.IsBuilt; }
        }

        #region CleanAvatar
        [Flags]
        public enum AccessFlag
        {
            None	= 0,
            Normal	= 1 << 0,	// 通常用
            RenderPlayer = 1<<1,//レンダリング用
        }
        /// <summary>
        /// Clears only the given bits. For example, after Generate(Normal) and
        /// Generate(RenderPlayer) the flags are 3; CleanAvatar(Normal) leaves 2 and keeps the
        /// model, and CleanAvatar(RenderPlayer) then reaches 0 and destroys it.
        /// </summary>
        public void CleanAvatar(AccessFlag access=AccessFlag.Normal)
        {
            m_GenerateFlag &= ~access;
            if(m_GenerateFlag == 0)
            {
                this.cleanAvatar();
            }
        }
        private void cleanAvatar()
        {
            // 諸々クリア
            if (m_avatar != null)
            {
                GameObject.Destroy(m_avatar.gameObject);
                m_avatar = null;
            }
        }
        /// <summary>
        /// A flag this controller does not hold counts as clean; a held flag counts as clean only
        /// once the model is gone.
        /// </summary>
        public bool IsClean(AccessFlag access=AccessFlag.Normal)
        {
            if((m_GenerateFlag&access) != 0)
                return m_avatar == null;
            return true;
        }
        /// <summary>
        /// Normal, like any value other than RenderPlayer, always destroys and rebuilds the model.
        /// RenderPlayer builds only when no flag is held yet and otherwise reuses the current
        /// model. The flag is recorded even when generation was skipped or returned null.
        /// </summary>
        public void Generate(bool isAsync = false, AccessFlag access = AccessFlag.Normal)
        {
            bool canGenerateFlag = true;
            switch(access)
            {
                case AccessFlag.Normal:
                    break;
                case AccessFlag.RenderPlayer:
                    if (m_GenerateFlag != 0)
                        canGenerateFlag = false;
                    break;

            }
            if(canGenerateFlag)
            {

                cleanAvatar();
                m_avatar = AvatarGenerator.Instance.Generate(m_infomation, isAsync);

                if (m_avatar != null)
                {
                    m_avatar.name = NAME_AVATAR;
                    m_avatar.transform.SetParent(this.transform, false);

                    // Unity.Character風サイズ補正
                    float sizeCorrect = 1f;
                    // Small and Large body sizes get their defined scale factors; any other size
                    // keeps a scale of 1.
                    switch ((AvatarDefine.ModelSize)m_infomation.mBodySize)
                    {
                        case AvatarDefine.ModelSize.Small: sizeCorrect = AvatarDefine.SMALL_PLAYER_SIZE; break;
                        case AvatarDefine.ModelSize.Large: sizeCorrect = AvatarDefine.LARGE_PLAYER_SIZE; break;
                    }
                    m_avatar.transform.localScale = new Vector3(sizeCorrect, sizeCorrect, sizeCorrect);

                    // 自身のLayerIndex継承
                    ExtensionMethods.SetLayerRecursively(m_avatar.gameObject, this.gameObject.layer);

                    // When this object is itself inactive, the model's own active flag is cleared
                    // as well.
                    if (!gameObject.activeSelf)
                    {
                        m_avatar.gameObject.SetActive(gameObject.activeSelf);
                    }

                }
            }            
            m_GenerateFlag |= access;
        }

        public bool IsVisible()
        {
            if (m_avatar != null)
            {
                return m_avatar.Visible;
            }
            return false;
        }
        public void SetVisible(bool visible)
        {
            if (m_avatar != null)
            {
                m_avatar.Visible = visible;
            }
        }

        public Animation GetAnimation()
        {
            if (m_avatar == null) return null;
            return m_avatar.Animation;
        }
        /// <summary>
        /// Returns null without a model, or when the Animation has no state under the id's label.
        /// </summary>
        public AnimationState GetAnimationState(AnimationId a)
        {
            var anime = GetAnimation();
            if (anime == null) return null;
            string label = a.GetLabel();
            return anime[label];
        }

        /// <summary>
        /// A null id asks whether any clip is playing; otherwise only the clip under that id's
        /// label is checked.
        /// </summary>
        public bool IsPlayingAnimation(AnimationId? a = null)
        {
            Animation anime = GetAnimation();
            if (anime == null) return false;
            if (a == null)
            {
                return anime.isPlaying;
            }
            else
            {
                string label = ((AnimationId)a).GetLabel();
                return anime.IsPlaying(label);
            }
        }

        /// <summary>
        /// A null id plays the Animation's default clip; otherwise the clip under the id's label is
        /// played.
        /// </summary>
        public void PlayAnimation(AnimationId? a = null, PlayMode mode = PlayMode.StopSameLayer)
        {
            Animation anime = GetAnimation();
            if (anime == null) return;
            if (a == null)
            {
                anime.Play(mode);
            }
            else
            {
                string label = ((AnimationId)a).GetLabel();
                anime.Play(label, mode);
            }
        }

        /// <summary>
        /// Only the sign of the state's speed changes and its magnitude is kept, so speed 1.5 with
        /// isPlayBackwords becomes -1.5. The new speed stays on the state for later plays.
        /// </summary>
        public void CrossFadeAnimation(AnimationId a, bool isPlayBackwords, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
        {
            Animation anime = GetAnimation();
            if (anime == null) return;
            string label = a.GetLabel();

            float defSpeed = anime[label].speed;
            anime[label].speed = isPlayBackwords ? -Mathf.Abs(defSpeed) : +Mathf.Abs(defSpeed);

            anime.CrossFade(label, fadeLength, mode);
        }

        public void StopAnimation(AnimationId? a = null)
        {
            Animation anime = GetAnimation();
            if (anime == null) return;
            if (a == null)
            {
                anime.Stop();
            }
            else
            {
                string label = ((AnimationId)a).GetLabel();
                anime.Stop(label);
            }
        }
        #endregion

        /// <summary>
        /// The information is updated even without a model, so the next Generate, which reads
        /// m_infomation, uses the new uniform.
        /// </summary>
        public void UpdateUniform(UniformAvatarInfomation uniformInfo, Color32[] uniformImage)
        {
            m_infomation.SetInfomation(uniformInfo, uniformImage);
            if (m_avatar == null)
            {
                // pass
            }
            else
            {
                m_avatar.UpdateUniform();
            }
        }
        public void UpdateUniformNumber(int _number)
        {
            // The previous number is kept and handed to the model, while the new one is already in
            // m_infomation when UpdateUniformNumber runs.
            int bk = m_infomation.uniformNumber;
            m_infomation.uniformNumber = _number;

            if(m_avatar == null)
            {

            }
            else
            {
                m_avatar.UpdateUniformNumber(bk);
            }
        }

        public void ForceBuiltModel()
        {
            if (m_avatar == null)
            {
                // pass
            }
            else
            {
                m_avatar.BuildModel();
            }
        }

        /// <summary>
        /// The source model is built first so that Instantiate clones a complete model. A null
        /// source returns null, and a clone without an AvatarController is returned as is.
        /// </summary>
        public static GameObject CopyAvatar(GameObject srcobj)
        {
            GameObject ret = null;

            if (srcobj != null)
            {
                var srcAvaCtrl = srcobj.GetComponent<AvatarController>();

                if (srcAvaCtrl != null && !srcAvaCtrl.IsBuiltModel)
                {
                    srcAvaCtrl.ForceBuiltModel();
                }

                ret = GameObject.Instantiate(srcobj);

                var destAvaCtrl = ret.GetComponent<AvatarController>();
                if (srcAvaCtrl != null && destAvaCtrl != null)
                {
                    // Despite its name, this is the model under the clone, found even if inactive;
                    // it becomes the clone's m_avatar and receives data from the source's model.
                    AvatarObject srcAvatar = destAvaCtrl.GetComponentInChildren<AvatarObject>(true);
                    if (srcAvatar != null)
                    {
                        destAvaCtrl.m_avatar = srcAvatar;
                        destAvaCtrl.m_avatar.CopyAvatarData(srcAvaCtrl.m_avatar, destAvaCtrl.m_infomation);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// F51_3_フェイスルック（Avatar用）、いったんAvatarController管理に
        /// </summary>
        public void SetFaceLook(AvatarDefine.FaceLookType face_look_type, CommonFootballerData pc_data, float wait_time = 0f, float anim_duration = 0f)
        {
            if (m_avatar == null)
            {
                return;
            }

            // 最初は普通の表情になるように。
            m_avatar.SetFaceLookMaterial(null);

            if (face_look_type == AvatarDefine.FaceLookType.NORMAL)
            {
                // まず、最初はフェイスルックモーションは再生しない
                // ようにするため、変形率ゼロにセットしておく
                m_avatar.SetFaceLookDistortion(0.0f, 0.0f);
            }
            else
            {
                m_avatar.SetFaceLookTexture(face_look_type);

                float[] params_eye = new float[3];
                float[] params_mouth = new float[3];
                parseFaceLookParameters(pc_data, face_look_type, params_eye, params_mouth);

                // トランスフォーム（テクスパラ参照してみる）取得
                m_avatar.SetFaceLookOffset(params_eye[0], params_eye[1], params_mouth[0], params_mouth[1]);

                // 最初はフェイスルックモーションは再生しないようにするため、変形率ゼロにセットしておく

                if (wait_time == 0.0f && anim_duration == 0.0f)
                {
                    m_avatar.SetFaceLookDistortion(params_eye[2], params_mouth[2]);
                }
                else
                {
                    if (m_faceLookCoroutine != null)
                    {
                        StopCoroutine(m_faceLookCoroutine);
                    }
                    m_faceLookCoroutine = StartCoroutine(waitAndAnimateToSetFaceLookDistortion(params_eye[2], params_mouth[2], wait_time, anim_duration));
                }
            }
        }
        /// <summary>
        /// After the optional wait, the distortion grows linearly from 0 to the targets over
        /// anim_duration, one step per frame. For example, a 0.5 s duration at 0.1 s frames reaches
        /// the full ratio on the fifth step, and a zero duration applies the targets on the first
        /// step.
        /// </summary>
        private IEnumerator waitAndAnimateToSetFaceLookDistortion(float dist_ratio_eye, float dist_ratio_mouth, float wait_time, float anim_duration)
        {
            if (wait_time > 0.0f)
            {
                yield return new WaitForSeconds(wait_time);
            }

            // アニメーション
            float time = 0.0f;
            do
            {
                time += Time.deltaTime;
                float t = (anim_duration == 0.0f) ? 1.0f : (time / anim_duration);
                float ratio_eye = Mathf.Lerp(0.0f, dist_ratio_eye, t);
                float ratio_mouth = Mathf.Lerp(0.0f, dist_ratio_mouth, t);
                m_avatar.SetFaceLookDistortion(ratio_eye, ratio_mouth);

                // Mathf.Lerp clamps t, so the last step sets exactly the targets before the loop
                // ends.
                if (t >= 1.0f) break;
                yield return 0;
            }
            while (true);
        }
        /// <summary>
        /// For a null pc_data the arrays stay all zero, giving zero offsets and zero distortion.
        /// SMILE reads the smile fields, and any other non-NORMAL type reads the sad fields.
        /// </summary>
        private void parseFaceLookParameters(CommonFootballerData pc_data, AvatarDefine.FaceLookType type, float[] params_eye, float[] params_mouth)
        {
            if (pc_data == null || type == AvatarDefine.FaceLookType.NORMAL)
                return;

            int conv_value = ((type == AvatarDefine.FaceLookType.SMILE) ? pc_data.face_param_smile_eye : pc_data.face_param_sad_eye);
            convertFaceLookParameters(conv_value, DISTORTION_LEVEL_ADD_E, DISTORTION_LEVEL_MAG_E, params_eye);

            conv_value = ((type == AvatarDefine.FaceLookType.SMILE) ? pc_data.face_param_smile_mouth : pc_data.face_param_sad_mouth);
            convertFaceLookParameters(conv_value, DISTORTION_LEVEL_ADD_M, DISTORTION_LEVEL_MAG_M, params_mouth);
        }

        /// <summary>
        /// Decodes conv_value digit by digit: hundreds give the horizontal offset, tens the
        /// vertical offset and ones the distortion. For example, 537 with the eye constants gives
        /// (5-4)/64 = 0.015625, (3-4)/64 = -0.015625, and (7+4)*9 = 99, which scales to about
        /// 0.198.
        /// </summary>
        private void convertFaceLookParameters(int conv_value, int ratio_add, int ratio_mag, float[] dist_params)
        {
            int val;

            // 10段階なので64.0fで割る。大きいほど引っ張られ傾向、中央が、4(m_def)

            // 左右(100単位は、0 or 1。1桁目切り デフォ4、-で小さくする。+で0 ～・・・ 49　は6であってるだろうか)
            val = conv_value / 100;
            // The hundreds value is not reduced modulo 10, so 1000 or more gives levels above 9;
            // C# division truncates toward zero, so negative values give negative levels.
            dist_params[0] = (float)(val - DISTORTION_OFFSET_LEVEL_DEF) / DISTORTION_TEXTURE_SIZE;

            // 上下(10単位は、0(-400 ～ -311) 1(-300 ～ -211)2(-200 ～ -111) 3(-100 ～ -11) 4(0 ～ 89) 5(100 ～ 189) 6 ...なんどぇ)
            val = (conv_value / 10) % 10;
            dist_params[1] = (float)(val - DISTORTION_OFFSET_LEVEL_DEF) / DISTORTION_TEXTURE_SIZE;

            // 変形比率(1の位切捨て(上記)。100の位で押し引き。それ以下):0 基点
            val = conv_value % 10;
            // 0。もしくは端数切捨て
            int di = (val == 0) ? 0 : ((val + ratio_add) * ratio_mag);
            // A ones digit of 0 yields 0; otherwise, for example, 7 with the mouth constants gives
            // (7+4)*8 = 88, and 88*0.2/100 is about 0.176.
            dist_params[2] = ((float)di * SHADER_DISTORTION_RATIO_MAX) / 100.0f;
        }
    }
}
