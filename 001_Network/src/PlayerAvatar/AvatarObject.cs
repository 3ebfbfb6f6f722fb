/*
 * Turns an AvatarInfomation into one merged skinned mesh on this GameObject in seven numbered
 * steps: hair, head and body loading, mesh merge, body atlas, face texture, then hair texture. The
 * steps can run in one call or as a coroutine that yields whenever about 50 ms of real time has
 * passed. Setup must come first. It sets the state to READY, and the build methods only start from
 * READY. Once BUILT, the object can rebuild the body atlas for uniform or number changes. It can
 * also swap the head material for a face-look material whose distortion textures, offsets and
 * ratios are then set by separate calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using AvatarGeneratorId = PlayerAvatar.AvatarGenerator.ModelId;

namespace PlayerAvatar
{

	public class AvatarObject : MonoBehaviour
	{
		private AvatarInfomation	m_avatarInfo;
		private Texture2D	m_skinTex;
		private Texture2D	m_numberTex;
		private Texture2D	m_bodyAtrasTex;
		private SkinnedMeshRenderer	m_packRenderer;
		private Animation		m_animation;

		/// <summary>
		/// Stays NONE until Setup, and neither build method has a case that acts on NONE.
		/// </summary>
		private BuildState	m_buildState;

		[Serializable]
		class BuildWork
		{
			public SkinnedMeshRenderer		hairRenderer;
			public SkinnedMeshRenderer		headRenderer;
			public SkinnedMeshRenderer		bodyRenderer;
			public AvatarGenerator.MergeResult	result;
			public bool								useDummyModel;
			public int								step = 1;
			[Obsolete("チュートリアル短縮に伴い廃止。参照禁止。シリアライズされたオブジェクトの後方互換専用に残す")]
			public bool tutorial_flag;
		};
		/// <summary>
		/// Kept while an async build runs, so that BuildModel can take over the same work and
		/// RequestStartAsyncCoroutine can resume it.
		/// </summary>
		private BuildWork		m_buildAsyncWork;
		private IEnumerator		m_buildAsync;

		private bool			m_useOriginalBody;


		private Material mFaceLookMat = null;

		private static readonly string SHADER_DISTORTION_TEXTURE_NAME_E = "_DistTexE";
		private static readonly string SHADER_DISTORTION_TEXTURE_NAME_M = "_DistTexM";
		private static readonly string SHADER_DISTORTION_RATIO_NAME_E = "_DistRatioE";
		private static readonly string SHADER_DISTORTION_RATIO_NAME_M = "_DistRatioM";


		public bool IsBuilt {
			get {
				return this.m_buildState == BuildState.BUILT;
			}
		}


		private bool m_visible = true;
		/// <summary>
		/// The setter applies at once if the renderer is known. Otherwise the value is stored, and
		/// step 7 applies it when the build ends.
		/// </summary>
		public bool Visible {
			get{
				return m_visible;
			}
			set {
				m_visible = value;
				if (m_packRenderer != null)
				{
					m_packRenderer.enabled = m_visible;
				}
			}
		}


		public Animation Animation {
			get {
				return this.m_animation;
			}
		}

		private AvatarGeneratorId m_modelId = default(AvatarGeneratorId);
		internal AvatarGeneratorId ModelId {
			get {
				return m_modelId;
			}
		}

		void Awake()
		{
		}

		/// <summary>
		/// Takes src's build state and textures without running any build step, and looks the
		/// renderer up again among this object's own children, inactive ones included. Textures are
		/// shared by reference. The atlas and head material index are not copied;
		/// CopyFaceLookMaterialRefered copies the index.
		/// </summary>
		internal void CopyAvatarData(AvatarObject src, AvatarInfomation info)
		{
			if (src != null)
			{
				Setup(info);
				m_visible     = src.m_visible;
				m_buildState  = src.m_buildState;
				m_packRenderer = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>(true);
				m_skinTex     = src.m_skinTex;
				m_numberTex   = src.m_numberTex;
			}
		}

		/// <summary>
		/// Resets the state to READY even after a build, so a later BuildModel starts over with
		/// fresh work.
		/// </summary>
		internal void Setup(AvatarInfomation info)
		{
			m_avatarInfo = info;
			m_modelId = new AvatarGeneratorId(info);
			m_useOriginalBody = info.IsUniqueBodyModel;

			m_animation = this.GetComponent<Animation>();

			m_buildState = BuildState.READY;
		}

		/// <summary>
		/// From READY it runs every step at once. From BUILDING it stops the coroutine and finishes
		/// the same BuildWork from its current step, so no step runs twice. From BUILT it does
		/// nothing.
		/// </summary>
		internal void BuildModel()
		{
			BuildWork build = null;
			switch (m_buildState) {
			case BuildState.READY:
				build = new BuildWork();
				break;
			case BuildState.BUILDING:
				AvatarGenerator.Instance.StopAsyncCoroutine(m_buildAsync);
				m_buildAsync = null;
				build = m_buildAsyncWork;
				m_buildAsyncWork = null;
				break;
			case BuildState.BUILT:
				break;
			}
			if (build != null)
			{
				m_buildState = BuildState.BUILDING;
				do
				{
					buildMain(build);
				} while (build.step > 0);
				m_buildState = BuildState.BUILT;
			}
		}

		/// <summary>
		/// Starts only from READY. Calls made during or after a build are ignored.
		/// </summary>
		internal void BuildModelAsync()
		{
			switch (m_buildState) {
			case BuildState.READY:
				m_buildAsync = buildModelAsync();
				AvatarGenerator.Instance.StartAsyncCoroutine(m_buildAsync);
				break;
			case BuildState.BUILDING:
				break;
			case BuildState.BUILT:
				break;
			}
		}

		/// <summary>
		/// After each step it checks the elapsed real time. For example, if steps 1 to 3 take 60 ms
		/// together, it yields after step 3. Then t is reset, so each frame gets a fresh 50 ms
		/// budget. The this == null test uses Unity's destroyed-object comparison, so a destroyed
		/// object stops stepping.
		/// </summary>
		IEnumerator buildModelAsync()
		{
			float t = Time.realtimeSinceStartup;
			m_buildState = BuildState.BUILDING;
			m_buildAsyncWork = new BuildWork();
			do
			{
				buildMain(m_buildAsyncWork);
				if ((Time.realtimeSinceStartup - t) > 0.05f)
				{
					yield return null;
					if (this == null)
						break;
					t = Time.realtimeSinceStartup;
				}
			} while (m_buildAsyncWork.step > 0);
			m_buildAsync = null;
			m_buildAsyncWork = null;
			m_buildState = BuildState.BUILT;
		}

		/// <summary>
		/// Runs exactly one step per call and advances build.step. Step 7 sets the step to 0 to end
		/// the loop.
		/// </summary>
		void buildMain(BuildWork build)
		{
			bool uniformFlag = false;

			AvatarGenerator generator = AvatarGenerator.Instance;
			switch (build.step)
			{
			case 1:
				build.useDummyModel = m_avatarInfo.m_dummyPlayer;
				// Without the true argument this search skips inactive children, unlike the
				// lookups in CopyAvatarData and FaceLookRenderer.
				m_packRenderer = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
				#region Hair
				// A missing hair or head model switches the whole build to dummy parts, which
				// later also replace the face and hair textures.
				if (!build.useDummyModel)
				{
					GameObject hairLod = generator.LoadHairModel(m_avatarInfo.hairMesh);
					if (hairLod != null)
					{
						build.hairRenderer = hairLod.GetComponentInChildren<SkinnedMeshRenderer>();
					}
					if (build.hairRenderer == null)
					{
						build.useDummyModel = true;
					}
				}
				#endregion
				build.step++;
				break;
			case 2:
				#region Head
				if (!build.useDummyModel)
				{
					GameObject headLod = generator.LoadHeadModel(m_avatarInfo.headMesh);
					if (headLod != null)
					{
						build.headRenderer = headLod.GetComponentInChildren<SkinnedMeshRenderer>();
					}
					if (build.headRenderer == null)
					{
						build.useDummyModel = true;
					}
				}
				#endregion
				build.step++;
				break;
			case 3:
				#region Body
				// スキニングセット作成
				GameObject bodyObj = generator.LoadBodyModel(m_avatarInfo.bodyMesh, m_avatarInfo.playerType);
				// If the requested body cannot be loaded, body model 0 for the same player type is
				// used.
				if (bodyObj == null)
				{
					bodyObj = generator.LoadBodyModel(0, m_avatarInfo.playerType);
				}
				build.bodyRenderer = bodyObj.GetComponentInChildren<SkinnedMeshRenderer>();
				#endregion
				build.step++;
				break;
			case 4:
				// Dummy models stand in so that MergeMesh always gets a hair and a head renderer.
				if (build.useDummyModel)
				{
					build.hairRenderer = generator.HairDummyModel.GetComponentInChildren<SkinnedMeshRenderer>();
					build.headRenderer = generator.HeadDummyModel.GetComponentInChildren<SkinnedMeshRenderer>();
				}

				// メッシュ結合
				build.result = generator.MergeMesh(m_packRenderer, build.bodyRenderer, build.headRenderer, build.hairRenderer, m_useOriginalBody);
				build.step++;
				break;
			// Unique body models keep their own texture and get no atlas. A dummy build loads no
			// skin texture, so m_skinTex keeps whatever it held before (null on a first build).
			case 5:
				if (!m_useOriginalBody)
				{
					// スキンテクスチャロード
					if (!build.useDummyModel)
					{
						m_skinTex = generator.LoadSkinTexture(m_avatarInfo);
					}
					// uniformFlag is always false here.
					m_numberTex = generator.LoadNumberTexture(m_avatarInfo, uniformFlag);

					// ボディアトラス作成
					m_bodyAtrasTex = generator.CreateAtlasBodyTexture(m_bodyAtrasTex, m_skinTex, m_numberTex, m_avatarInfo);

					// マテリアル更新
					Material bodymat = m_packRenderer.materials [build.result.bodyMaterialTop];
					bodymat.mainTexture = m_bodyAtrasTex;
				}
				build.step++;
				break;
			case 6:
				// 肌色
				Texture faceTexture;
				if (!build.useDummyModel)
				{
					faceTexture = generator.LoadFaceTexture(m_avatarInfo);
				}
				else
				{
					faceTexture = generator.FaceDummyTexture;
				}
				Material facemat = m_packRenderer.materials [build.result.headMaterialTop];
				facemat.mainTexture = faceTexture;
				// Recorded for the face-look methods. SetFaceLookMaterial does nothing while this
				// is still -1, that is, before step 6 has run.
				mHeadMaterialIndex = build.result.headMaterialTop;

				build.step++;
				break;
			case 7:
				// 髪の毛
				Texture hairTexture;
				if (!build.useDummyModel)
				{
					hairTexture = generator.LoadHairTexture(m_avatarInfo);
				}
				else
				{
					hairTexture = generator.HairDummyTexture;
				}
				Material hairmat = m_packRenderer.materials [build.result.hairMaterialTop];
				hairmat.mainTexture = hairTexture;
				// The hair texture also serves as the emission map.
				hairmat.SetTexture ("_EmissionMap", hairTexture);   

				// 構築完了
				m_packRenderer.enabled = m_visible;
				build.step = 0;
				break;
			}
		}

		void OnDestroy()
		{
		}
		/// <summary>
		/// Hands the same enumerator to the given generator, so the build resumes from the step it
		/// had reached.
		/// </summary>
		internal void RequestStartAsyncCoroutine(AvatarGenerator generator)
		{
			if (m_buildAsync != null)
			{
				generator.StartAsyncCoroutine(m_buildAsync);
			}
		}

		/// <summary>
		/// Rebuilds the atlas from the current m_avatarInfo, reusing the loaded skin and number
		/// textures. Renderer.material addresses the renderer's first material slot.
		/// </summary>
		internal void UpdateUniform()
		{
			if (!IsBuilt)
			{
				return;
			}
			if (m_useOriginalBody)
			{
				return;
			}
			m_bodyAtrasTex = AvatarGenerator.Instance.CreateAtlasBodyTexture(m_bodyAtrasTex, m_skinTex, m_numberTex, m_avatarInfo);
			m_packRenderer.material.mainTexture = m_bodyAtrasTex;
		}

		/// <summary>
		/// Before the build, or for a unique body, only the stored number changes; step 5 of a
		/// later build reads it. Once built, the number is not written here. The new texture comes
		/// from m_avatarInfo.uniformNumber as it stands.
		/// </summary>
		internal void UpdateUniformNumber(int _number)
		{
			if (!IsBuilt)
			{
				m_avatarInfo.uniformNumber = _number;
				return;
			}
			if (m_useOriginalBody)
			{
				m_avatarInfo.uniformNumber = _number;
				return;
			}
			// m_avatarInfo is the controller's information, which already holds the new number.
			m_numberTex = AvatarGenerator.Instance.LoadNumberTexture(m_avatarInfo, false);
			m_bodyAtrasTex = AvatarGenerator.Instance.CreateAtlasBodyTexture(m_bodyAtrasTex, m_skinTex, m_numberTex, m_avatarInfo);
			m_packRenderer.material.mainTexture = m_bodyAtrasTex;
		}

		/// <summary>
		/// Finds the renderer lazily, inactive children included, when no build has set it.
		/// </summary>
		internal SkinnedMeshRenderer  FaceLookRenderer {
			get {
				if (m_packRenderer == null)
				{
					m_packRenderer = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer>(true);
				}

				return m_packRenderer;
			}
		}


		int mHeadMaterialIndex = -1;

		/// <summary>
		/// Runs at most once successfully, after step 6. It instantiates a copy of the template and
		/// puts it in the head slot only if that slot uses HEAD_SHADER_NAME, keeping the slot's
		/// texture and colour. If the shader does not match, mFaceLookMat stays null, so a later
		/// call can try again.
		/// </summary>
		internal void SetFaceLookMaterial(Material face_look_mat_org = null)
		{
			  
			if(mHeadMaterialIndex < 0 || mFaceLookMat != null || FaceLookRenderer == null )
			{
				return;
			}

			if(face_look_mat_org == null){
				face_look_mat_org = AvatarGenerator.Instance.FaceLookMaterial;
			}

			Material face_look_mat = UnityEngine.Object.Instantiate( face_look_mat_org );

			if(face_look_mat == null)
			{
				return;
			}

			int mat_num = FaceLookRenderer.materials.Length;
			Material[] new_mats      = new Material[ mat_num ];
			for(int i=0;i < mat_num;i++)
			{
				Material m = FaceLookRenderer.materials[i];
				if( i == mHeadMaterialIndex && m.shader.name.Equals(AvatarDefine.HEAD_SHADER_NAME))
				{
					face_look_mat.mainTexture = m.mainTexture;
					face_look_mat.color		  = m.color;
					m = mFaceLookMat = face_look_mat;
				}
				new_mats[i] = m;
			}

			// The whole array is assigned back, because editing the array returned by materials
			// does not change the renderer.
			FaceLookRenderer.materials = new_mats;
		}

		/// <summary>
		/// Does nothing until a face-look material exists. Without textures passed in, SMILE uses
		/// the generator's smile set and any other type the sad set. Index 0 goes to the eye slot
		/// and index 1 to the mouth slot, so at least two entries are needed.
		/// </summary>
		internal void SetFaceLookTexture(AvatarDefine.FaceLookType face_look_type, Texture[] face_look_textrues = null )
		{
			if(  mFaceLookMat != null  && FaceLookRenderer != null )
			{
				Material mat = FaceLookRenderer.materials[ mHeadMaterialIndex ];
				if(  face_look_textrues == null ){
					if(face_look_type == AvatarDefine.FaceLookType.SMILE)
					{
						face_look_textrues = AvatarGenerator.Instance.FaceLookTextureSmile;
					}else{
						face_look_textrues = AvatarGenerator.Instance.FaceLookTextureSad;
					}
				}

				mat.SetTexture( SHADER_DISTORTION_TEXTURE_NAME_E, face_look_textrues[0] );
				mat.SetTexture( SHADER_DISTORTION_TEXTURE_NAME_M, face_look_textrues[1] );
			}
		}

		/// <summary>
		/// Each call to Set overwrites the same Vector2, which is passed by value, so the eye and
		/// mouth offsets stay separate.
		/// </summary>
		internal void SetFaceLookOffset(float offset_x_eye,float offset_y_eye,float offset_x_mouth,float offset_y_mouth )
		{
			if( mFaceLookMat != null  && FaceLookRenderer != null )
			{
				Material mat = FaceLookRenderer.materials[ mHeadMaterialIndex ];
				Vector2 scaleAndOffset = new Vector2();
				scaleAndOffset.Set( offset_x_eye,offset_y_eye );
				mat.SetTextureOffset( SHADER_DISTORTION_TEXTURE_NAME_E, scaleAndOffset );
				scaleAndOffset.Set( offset_x_mouth,offset_y_mouth );
				mat.SetTextureOffset( SHADER_DISTORTION_TEXTURE_NAME_M, scaleAndOffset);
			}
		}

		internal void SetFaceLookDistortion(float dist_ratio_eye,float dist_ratio_mouth )
		{
			if( mFaceLookMat != null  && FaceLookRenderer != null )
			{
				Material mat = FaceLookRenderer.materials[ mHeadMaterialIndex ];

				mat.SetFloat( SHADER_DISTORTION_RATIO_NAME_E, dist_ratio_eye );
				mat.SetFloat( SHADER_DISTORTION_RATIO_NAME_M, dist_ratio_mouth );
			}
		}

		/// <summary>
		/// The setters below act on this object's own renderer slot. The copied material reference
		/// only makes their null check pass, and the index picks the slot.
		/// </summary>
		internal void CopyFaceLookMaterialRefered(AvatarObject src)
		{
			this.mHeadMaterialIndex	= src.mHeadMaterialIndex;
			this.mFaceLookMat = src.mFaceLookMat;
		}

		private enum BuildState
		{
			NONE = 0,
			READY = 1,
			BUILDING = 2,
			BUILT = 3,
		}
	}
}
