/*
 * Builds player avatar GameObjects from an AvatarInfomation and supplies the assets they are
 * assembled from. Generate instantiates a player prefab, attaches an AvatarObject and either
 * builds it at once or queues it; LateUpdate then starts queued avatars one at a time. The
 * shaders, materials and dummy assets are loaded lazily and cached in fields, while models and
 * textures are looked up by id in asset bundles or Resources. CreateAtlasBodyTexture paints skin
 * and uniform-number textures into a shared 256x256 pixel buffer, and MergeMesh combines body,
 * head and hair skinned meshes into one renderer. Static helpers list the asset bundles an avatar
 * needs so they can be fetched in advance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PlayerAvatar
{
	public class AvatarGenerator:MonoBehaviour
	{
		static public readonly string NAME_PACK = "pack";
		/// <summary>
		/// Hair texture names use three digits each for texture id and colour, so texture 5 with
		/// colour 12 gives "hair_005_012".
		/// </summary>
		public static readonly string HAIR_TEXTURE_NAME = "hair_{0:d3}_{1:d3}";
		/// <summary>
		/// Model asset names inside bundles use a four-digit id, so hair 7 is looked up as
		/// "hair_0007".
		/// </summary>
		private static readonly string BUNDLE_HAIR_FBX_NAME = "hair_{0:d4}";
		private static readonly string BUNDLE_HEAD_FBX_NAME = "head_{0:d4}";
		/// <summary>
		/// Body lookup tries this typed name first (body 3, type 1 gives "body_0003_1"), then the
		/// old name, into which LoadBodyModel formats the player type value.
		/// </summary>
		private static readonly string BUNDLE_BODY_TYPED_NAME = "body_{0:d4}_{1}";
		private static readonly string BUNDLE_BODY_OLD_NAME = "body_{0:d4}";
		/// <summary>
		/// Entry 0 is the position of the first texture in CreateAtlasBodyTexture's list (the
		/// skin), entry 1 that of every number texture; Y counts down from the top of the atlas and
		/// is flipped before use.
		/// </summary>
		private static readonly int[] TEX_POS_X = new int[] {192, 45}; // 記号, 単一数字
		private static readonly int[] TEX_POS_Y = new int[] {0, 142}; // 記号, 単一数字
		private static readonly int KEEPER_NUMBER_COLLECT_X = -18; //ゴールキーパーオフセット
		private static readonly int HALF_UNIFORM_NUMBER_SIZE_WIDTH = 12; //個数が2以上の時の右へのオフセット値
		private static readonly string LEGACY_COMMON_ASSETBUNDLE = "motion_legacy_common";
		private static readonly string PLAYER_PREFAB = "Player.prefab";
		private static readonly string HAIR_DUMMY_MODEL_PATH = "Common/Player/NothingDummy/hair_99999";
		private static readonly string HEAD_DUMMY_MODEL_PATH = "Common/Player/NothingDummy/head_99999";

		internal static int NORMAL_BODY_MODEL_ID = 0;
		/// <summary>
		/// Cleared in OnDestroy, so the next Instance access builds a fresh generator.
		/// </summary>
		private static AvatarGenerator s_instance = null;
		
		/// <summary>
		/// The one avatar currently building asynchronously; LateUpdate clears it once IsBuilt
		/// turns true and only then starts the next.
		/// </summary>
		private AvatarObject m_buildAsyncObject = null;
		/// <summary>
		/// FIFO in Generate call order; 40 is only the starting capacity.
		/// </summary>
		private Queue<AvatarObject> m_buildAsyncOrder = new Queue<AvatarObject>(40);
		/// <summary>
		/// Loaded from the legacy common bundle on the first Generate call and reused afterwards.
		/// </summary>
		private Object m_playerPrefab = null;

		private Shader m_headShader = null;
		private GameObject m_headDummyModel = null;
		private Material m_hairMaterial = null;
		private GameObject m_hairDummyModel = null;
		private Shader m_bodyShader = null;
		private Material m_faceLookMaterial = null;
		/// <summary>
		/// Cache for body models keyed by body id and player type; LoadBodyModel only stores body
		/// id 0 in it.
		/// </summary>
		private ObjectHolder m_bodyAssetHolder = new ObjectHolder(2);

		private Color m_defaultMaterialColor = new Color(
			0x80 / 255f, 0x80 / 255f, 0x80 / 255f, 0xff / 255f);
		/// <summary>
		/// One buffer shared by every CreateAtlasBodyTexture call, which fully overwrites it before
		/// painting, so each call's result must be written out before the next call.
		/// </summary>
		private Color32[] m_bodyTextureBuffer = new Color32[256 * 256];
		/// <summary>
		/// Slot 0 holds the eye texture and slot 1 the mouth texture, each loaded on first access.
		/// </summary>
		private Texture[] m_faceLookTextureSmile = new Texture[2];
		private Texture[] m_faceLookTextureSad = new Texture[2];

		/// <summary>
		/// On first access creates a GameObject carrying this component and passes it to
		/// CommonObject.Instance.Attach.
		/// </summary>
		public static AvatarGenerator Instance
		{
			get
			{
				if (s_instance == null)
				{
					GameObject temp = new GameObject("AvatarGenerator");
					s_instance = temp.AddComponent<AvatarGenerator>();
					CommonObject.Instance.Attach(temp);
				}
				return s_instance;
			}
		}

		/// <summary>
		/// OnDisable stops all coroutines, so re-enabling asks the avatar still in progress to
		/// restart its build coroutine on this generator.
		/// </summary>
		private void OnEnable()
		{
			if (m_buildAsyncObject != null)
			{
				m_buildAsyncObject.RequestStartAsyncCoroutine(this);
			}
		}
		private void OnDisable()
		{
			StopAllCoroutines();
		}

		private void OnDestroy()
		{
			s_instance = null;
		}

		/// <summary>
		/// With isAsync the returned avatar is not built yet: it waits in the queue until
		/// LateUpdate reaches it, so callers check IsBuilt or IsCompleted.
		/// </summary>
		public AvatarObject Generate(AvatarInfomation avatarInfo, bool isAsync)
		{
			if (m_playerPrefab == null)
			{
				AssetBundle legacyCommon = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(LEGACY_COMMON_ASSETBUNDLE);
				m_playerPrefab = legacyCommon.LoadAsset<GameObject>(PLAYER_PREFAB);
			}
			GameObject playerObject = Instantiate(m_playerPrefab) as GameObject;
			AvatarObject avatarObj = playerObject.AddComponent<AvatarObject>();
			avatarObj.Setup(avatarInfo);
			if (isAsync)
			{
				m_buildAsyncOrder.Enqueue(avatarObj);
			}
			else
			{
				avatarObj.BuildModel();
			}
			return avatarObj;
		}

		/// <summary>
		/// Runs only while the component is enabled, so setting GenerateEnable to false pauses the
		/// queue.
		/// </summary>
		private void LateUpdate()
		{
			// Clear the working reference after completion.
			if (m_buildAsyncObject != null && m_buildAsyncObject.IsBuilt)
			{
				m_buildAsyncObject = null;
			}
			// Take out the next waiting avatar.
			while (m_buildAsyncObject == null && m_buildAsyncOrder.Count > 0)
			{
				AvatarObject avatarObj = m_buildAsyncOrder.Dequeue();
				// Null check because there is a potential before disappearance.
				if (avatarObj != null && !avatarObj.IsBuilt)
				{
					avatarObj.BuildModelAsync();
					m_buildAsyncObject = avatarObj;
					break;
				}
			}
		}

		/// <summary>
		/// Lets AvatarObject run its build coroutine on this component, tying it to OnDisable's
		/// StopAllCoroutines.
		/// </summary>
		internal void StartAsyncCoroutine(IEnumerator routine)
		{
			StartCoroutine(routine);
		}
		internal void StopAsyncCoroutine(IEnumerator routine)
		{
			StopCoroutine(routine);
		}

		/// <summary>
		/// Calls vanish at compile time unless AVATAR_GENERATOR_LOG_ENABLE is defined; context and
		/// color are not used.
		/// </summary>
		[System.Diagnostics.Conditional("AVATAR_GENERATOR_LOG_ENABLE")]
		static internal void Log(string msg, Object context = null, string color = "cyan")
		{
			Debug.Log("AVG:" + msg);
		}

		/// <summary>
		/// Builds the in-progress avatar and every queued one synchronously, emptying the queue so
		/// IsCompleted turns true right away.
		/// </summary>
		public void ForceGenerateAll()
		{
			if (m_buildAsyncObject != null)
			{
				m_buildAsyncObject.BuildModel();
				m_buildAsyncObject = null;
			}
			while (m_buildAsyncOrder.Count > 0)
			{
				var avatarObj = m_buildAsyncOrder.Dequeue();
				if (avatarObj != null)
				{
					avatarObj.BuildModel();
				}
			}
		}

		/// <summary>
		/// Switching this off stops queue dispatch and running coroutines; switching it on restarts
		/// the in-progress build through OnEnable.
		/// </summary>
		public bool GenerateEnable
		{
			set
			{
				enabled = value;
			}
			get
			{
				return enabled;
			}
		}

		/// <summary>
		/// Becomes true one LateUpdate after the last avatar reports IsBuilt, since only LateUpdate
		/// clears the in-progress reference.
		/// </summary>
		public bool IsCompleted
		{
			get
			{
				return m_buildAsyncOrder.Count == 0 && m_buildAsyncObject == null;
			}
		}

		private Shader HeadShader
		{
			get
			{
				// A failed lookup leaves the field null, so Shader.Find is retried on each access
				// until it succeeds.
				if (m_headShader == null)
				{
					m_headShader = Shader.Find(AvatarDefine.HEAD_SHADER_NAME);
				}
				return m_headShader;
			}
		}

		private Shader BodyShader
		{
			get
			{
				if (m_bodyShader == null)
				{
					m_bodyShader = Shader.Find(AvatarDefine.BODY_SHADER_NAME);
				}
				return m_bodyShader;
			}
		}

		private Material HairMaterial
		{
			get
			{
				if (m_hairMaterial == null)
				{
					m_hairMaterial = Resources.Load<Material>(AvatarDefine.HAIR_MATERIAL_PATH);
				}
				return m_hairMaterial;
			}
		}

		private Color DefaultMaterialColor
		{
			get
			{
				return m_defaultMaterialColor;
			}
		}

		public GameObject HairDummyModel
		{
			get
			{
				if (m_hairDummyModel == null)
				{
					m_hairDummyModel = Resources.Load<GameObject>(HAIR_DUMMY_MODEL_PATH);
				}
				return m_hairDummyModel;
			}
		}

		public GameObject HeadDummyModel
		{
			get
			{
				if (m_headDummyModel == null)
				{
					m_headDummyModel = Resources.Load<GameObject>(HEAD_DUMMY_MODEL_PATH);
				}
				return m_headDummyModel;
			}
		}

		/// <summary>
		/// Both dummy textures are Unity's built-in black texture.
		/// </summary>
		public Texture HairDummyTexture
		{
			get
			{
				return Texture2D.blackTexture;
			}
		}

		public Texture FaceDummyTexture
		{
			get
			{
				return Texture2D.blackTexture;
			}
		}

		public Material FaceLookMaterial
		{
			get
			{
				if (m_faceLookMaterial == null)
				{
					m_faceLookMaterial = Resources.Load<Material>(AvatarDefine.FACE_LOOK_MATERIAL_PATH);
				}
				return m_faceLookMaterial;
			}
		}
		/// <summary>
		/// Returns the cached array itself, so every caller shares the same two textures.
		/// </summary>
		public Texture[] FaceLookTextureSmile
		{
			get
			{
				if (m_faceLookTextureSmile[0] == null)
				{
					m_faceLookTextureSmile[0] = Resources.Load<Texture>(AvatarDefine.FACE_LOOK_TEX_SMILE_EYE_NAME);
				}
				if (m_faceLookTextureSmile[1] == null)
				{
					m_faceLookTextureSmile[1] = Resources.Load<Texture>(AvatarDefine.FACE_LOOK_TEX_SMILE_MOUTH_NAME);
				}
				return m_faceLookTextureSmile;
			}
		}
		public Texture[] FaceLookTextureSad
		{
			get
			{
				if (m_faceLookTextureSad[0] == null)
				{
					m_faceLookTextureSad[0] = Resources.Load<Texture>(AvatarDefine.FACE_LOOK_TEX_SAD_EYE_NAME);
				}
				if (m_faceLookTextureSad[1] == null)
				{
					m_faceLookTextureSad[1] = Resources.Load<Texture>(AvatarDefine.FACE_LOOK_TEX_SAD_MOUTH_NAME);
				}
				return m_faceLookTextureSad;
			}
		}

		/// <summary>
		/// Returns null when the id maps to no bundle, the bundle or asset is missing, the asset is
		/// not a GameObject, or any exception occurs. Nothing is cached, so each call reloads.
		/// </summary>
		public GameObject LoadHairModel(int hairId)
		{
			Object asset = null;
			try
			{
				AssetBundleLoader loader = AssetBundleLoader.mInstance;
				string path = AssetBundleDataManager.GetAssetModelName(AssetBundleData.MODEL_TYPE.HAIR_MODEL, hairId);
				if (null != path)
				{
					AssetBundle assetBundle = loader.LoadAssetBundleFromLocal(path);
					if (assetBundle != null)
					{
						asset = assetBundle.LoadAsset(string.Format(BUNDLE_HAIR_FBX_NAME, hairId));
					}
				}
			}
			catch (System.Exception)
			{
			}
			return asset as GameObject;
		}

		/// <summary>
		/// Same lookup as LoadHairModel with the head bundle and the "head_0000" name pattern.
		/// </summary>
		public GameObject LoadHeadModel(int headId)
		{
			Object asset = null;
			try
			{
				AssetBundleLoader loader = AssetBundleLoader.mInstance;
				string path = AssetBundleDataManager.GetAssetModelName(AssetBundleData.MODEL_TYPE.HEAD_MODEL, headId);
				if(null != path)
				{
					AssetBundle assetBundle = loader.LoadAssetBundleFromLocal(path);
					if (assetBundle != null)
					{
						asset = assetBundle.LoadAsset(string.Format(BUNDLE_HEAD_FBX_NAME, headId));
					}
				}
			}
			catch (System.Exception)
			{
			}
			return asset as GameObject;
		}

		/// <summary>
		/// Checks the holder for (bodyId, playerType) first, then the bundle for the typed name and
		/// the old name. Only body id 0 is stored back, so other bodies reload on every call;
		/// exceptions give null.
		/// </summary>
		public GameObject LoadBodyModel(int bodyId, PlayerType playerType)
		{
			Object asset = null;
			try
			{
				asset = m_bodyAssetHolder.GetObject(bodyId, (int)playerType);
				if (asset == null)
				{
					var loader = AssetBundleLoader.mInstance;
					var path = AssetBundleDataManager.GetAssetModelName(AssetBundleData.MODEL_TYPE.BODY_MODEL, bodyId);
					var assetBundle = loader.LoadAssetBundleFromLocal(path);
					if (assetBundle != null)
					{
						asset = assetBundle.LoadAsset(string.Format(BUNDLE_BODY_TYPED_NAME, bodyId, (int)playerType));
						if (asset == null)
						{
							asset = assetBundle.LoadAsset(string.Format(BUNDLE_BODY_OLD_NAME, (int)playerType));
						}
					}
					if (asset != null && bodyId == 0)
					{
						m_bodyAssetHolder.AddObject(asset, bodyId, (int)playerType);
					}
				}
			}
			catch (System.Exception)
			{
			}
			return asset as GameObject;
		}

		/// <summary>
		/// The name format depends on player type; it receives skin design, skin colour and uniform
		/// number as arguments 0, 1 and 2, and the bundle is chosen by the skin design id. Returns
		/// null when that id maps to no bundle.
		/// </summary>
		public Texture2D LoadSkinTexture(AvatarInfomation avatarInfo)
		{
			Texture2D tex = null;
			string texNameFmt = PlayerAttributeExtensions.GetNameFormat(BodyPart.Skin, avatarInfo.playerType);
			int partTexId = avatarInfo.bodyPartTextureDesign[(int)BodyPart.Skin];
			int partTexColor = avatarInfo.bodyPartTextureColor[(int)BodyPart.Skin];
			string texName = string.Format(texNameFmt, partTexId, partTexColor, avatarInfo.uniformNumber);
			var setId = avatarInfo.bodyPartTextureDesign[(int)BodyPart.Skin];
			var path = AssetBundleDataManager.GetAssetModelName(AssetBundleData.MODEL_TYPE.SKIN_TEXTURE, setId);
			if(null != path)
			{
				AssetBundleLoader loader = AssetBundleLoader.mInstance;
				AssetBundle assetBundle = loader.LoadAssetBundleFromLocal(path);
				tex = assetBundle.LoadAsset<Texture2D>(texName);
			}
			return tex;
		}

		internal Texture LoadFaceTexture(AvatarInfomation avatarInfo)
		{
			Texture tex = null;
			// A face_all_id of 0 means the face is composed from parts: each FacePart index
			// formats its own name, loads from Resources, and mergeTexture layers the results; any
			// other id loads a single "face_all_0000"-style texture from its bundle.
			if (avatarInfo.face_all_id == 0)
			{
				Texture[] texTable = new Texture[avatarInfo.facePartTexture.Length];
				for (int i = 0; i < avatarInfo.facePartTexture.Length; ++i)
				{
					string texName = string.Format(NameFormatAttributeExtensions.GetNameFormat((FacePart)i), avatarInfo.facePartTexture[i]);
					texTable[i] = LoadTexture(texName);
				}
				tex = mergeTexture(texTable);
			}
			else
			{
				AssetBundleLoader loader = AssetBundleLoader.mInstance;
				var tex_name = string.Format("face_all_{0:d4}", avatarInfo.face_all_id);
				var path = AssetBundleDataManager.GetAssetModelName(AssetBundleData.MODEL_TYPE.FACEALL_TEXTURE, avatarInfo.face_all_id);
				if (null != path)
				{
					AssetBundle assetBundle = loader.LoadAssetBundleFromLocal(path);
					tex = assetBundle.LoadAsset<Texture2D>(tex_name);
				}
			}
			return tex;
		}

		internal Texture LoadHairTexture(AvatarInfomation avatarInfo)
		{
			// The hair texture id picks both the bundle and, with the colour, the texture name
			// inside it.
			string texName = string.Format(HAIR_TEXTURE_NAME, avatarInfo.hairTexture, avatarInfo.hairColor);
			Texture tex = null;
			var path = AssetBundleDataManager.GetAssetModelName(AssetBundleData.MODEL_TYPE.HAIR_TEXTURE, avatarInfo.hairTexture);
			if (null != path)
			{
				AssetBundleLoader loader = AssetBundleLoader.mInstance;
				AssetBundle assetBundle = loader.LoadAssetBundleFromLocal(path);
				tex = assetBundle.LoadAsset<Texture2D>(texName);
			}
			return tex;
		}

		internal Texture2D LoadNumberTexture(AvatarInfomation avatarInfo, bool _use_digit_number = false)
		{
			Texture2D tex = null;
			// Number 0 shows no number unless a single digit is requested, which
			// CreateAtlasBodyTexture does for the digit 0.
			if (avatarInfo.uniformNumber == 0 && _use_digit_number == false)
			{
				return tex;
			}

			string texNameFmt = PlayerAttributeExtensions.GetNameFormat(BodyPart.Number, avatarInfo.playerType);
			// Inserts "digit_" before the last "number" in the format, so "...number_{2}" becomes
			// "...digit_number_{2}"; the format must contain "number", since LastIndexOf would
			// give -1 and Insert would throw.
			if (_use_digit_number)
			{
				int _lastIndexOf_number = texNameFmt.LastIndexOf("number");
				texNameFmt = texNameFmt.Insert(_lastIndexOf_number, "digit_");
			}
			int ntd = avatarInfo.bodyPartTextureDesign[(int)BodyPart.Number];
			int ntc = avatarInfo.bodyPartTextureColor[(int)BodyPart.Number];
			string texName = string.Format(texNameFmt, ntd, ntc, avatarInfo.uniformNumber);
			// Whole-number textures load only for numbers up to 11; larger numbers return null.
			if (texName != null && avatarInfo.uniformNumber <= 11)
			{
				tex = LoadTexture(texName) as Texture2D;
			}
			return tex;
		}

		/// <summary>
		/// Starts from the avatar's raw body colours, or transparent black when there are none,
		/// then pastes the skin and number textures over them. A null baseTex is replaced by a new
		/// 256x256 ARGB32 texture; one passed in must be 256x256 for SetPixels32 to accept the
		/// buffer.
		/// </summary>
		internal Texture2D CreateAtlasBodyTexture(Texture2D baseTex, Texture2D skin, Texture2D uniformNumber, AvatarInfomation avatarInfo)
		{
			var bodyColorDatas = avatarInfo.bodyTextureArray;
			if (baseTex == null)
			{
				baseTex = new Texture2D(256, 256, TextureFormat.ARGB32, false);
			}

			Color32[] atlasColors = m_bodyTextureBuffer;
			if (bodyColorDatas != null)
			{
				// CopyTo needs bodyTextureArray to hold at most 65536 colours.
				bodyColorDatas.CopyTo(atlasColors, 0);
			}
			else
			{
				System.Array.Clear(atlasColors, 0, atlasColors.Length);
			}

			var textureList = new List<Texture2D>();
			// The skin goes in even when null; the paste loop skips null entries but keeps their
			// index, so positions stay fixed.
			textureList.Add(skin);

			if (uniformNumber != null)
			{
				textureList.Add(uniformNumber);
			}
			else
			{
				// Without a whole-number texture, digits are loaded one by one from the lowest: 23
				// gives "3" then "2". The do-while makes number 0 still load one digit. The digits
				// are then put back in reading order.
				int number = avatarInfo.uniformNumber;
				do
				{
					var tmpInfo = new AvatarInfomation();
					tmpInfo.CopyFrom(avatarInfo);
					tmpInfo.uniformNumber = number % 10;
					Texture2D numTex = LoadNumberTexture(tmpInfo, true);
					textureList.Add(numTex);
					number /= 10;
				}
				while (0 < number);
				textureList.Reverse(1, textureList.Count - 1);
			}

			for (int i = 0; i < textureList.Count; ++i)
			{
				var tex = textureList[i];
				if (tex != null)
				{
					// X, Y座標取得処理
					int addYPos = 0;
					int addXPos = 0;

					// Index 0 (skin) uses position 0; every number texture, whether whole or a
					// digit, uses position 1.
					var xyIndex = i;
					if (2 <= xyIndex)
					{
						xyIndex = 1;
					}

					addYPos = TEX_POS_Y[xyIndex];
					addXPos = TEX_POS_X[xyIndex];

					if (xyIndex >= 1)
					{
						// A goalkeeper number moves 18 pixels left, from x 45 to x 27.
						if (avatarInfo.playerType == PlayerType.GoalKeeper)
						{
							addXPos += KEEPER_NUMBER_COLLECT_X;
						}
					}

					// With two or more digits, each digit after the first moves right by 12
					// pixels: for number 23, "2" sits at x 45 and "3" at x 57 (27 and 39 for a
					// goalkeeper).
					if (3 <= textureList.Count && 1 <= i)
					{
						addXPos += HALF_UNIFORM_NUMBER_SIZE_WIDTH * (i - 1);
					}

					// Converts the top-based offset to Unity's bottom-based rows: a 64-pixel-high
					// number at top offset 142 starts at row 256 - 64 - 142 = 50.
					addYPos = 256 - tex.height - addYPos;

					var texColors = tex.GetPixels32();
					int texColorIndex = 0;
					// Row-major start index in the 256-wide atlas; each pasted texture must fit
					// inside the atlas at its offset or the index runs past the buffer.
					int baseListIndex = 256 * addYPos + addXPos;
					for (int y = 0; y < tex.height; ++y)
					{
						for (int x = 0; x < tex.width; ++x)
						{
							// Pixels with nonzero alpha overwrite the atlas outright with no
							// blending; fully transparent ones leave the base colour showing.
							if (texColors[texColorIndex].a != 0)
							{
								atlasColors[baseListIndex] = texColors[texColorIndex];
							}
							++texColorIndex;
							++baseListIndex;
						}
						// Skips the rest of the atlas row so the next source row starts directly
						// below.
						baseListIndex += 256 - tex.width;
					}
				}
			}

			baseTex.SetPixels32(atlasColors);
			baseTex.Apply();
			return baseTex;
		}

		/// <summary>
		/// Prefixes RESOURCE_TEXTURE_PATH and loads from Resources; a missing texture gives null.
		/// </summary>
		static internal Texture LoadTexture(string name)
		{
			string path = AvatarDefine.RESOURCE_TEXTURE_PATH + name;
			Texture tex = Resources.Load<Texture>(path);
			return tex;
		}

		/// <summary>
		/// Layers each later texture over the first by its own alpha while keeping the first
		/// texture's alpha. Base (1,0,0,1) under overlay (0,0,1,0.25) gives (0.75,0,0.25,1). Any
		/// null entry makes the whole result null, and every texture needs at least as many
		/// readable pixels as the first.
		/// </summary>
		private static Texture mergeTexture(Texture[] table)
		{
			if(null == table[0]) return null;
			Color[] baseColors = ((Texture2D)table[0]).GetPixels();
			for (int i = 1; i < table.Length; ++i)
			{
				Texture2D tex = (Texture2D)table[i];
				if (null == tex) return null;
				Color[] optColors = tex.GetPixels();
				for (int j = 0; j < baseColors.Length; ++j)
				{
					Color tmp = Color.Lerp(baseColors[j], optColors[j], optColors[j].a);
					tmp.a = baseColors[j].a;
					baseColors[j] = tmp;
				}
			}
			int atlasWidth = table[0].width;
			int atlasHeight = table[0].height;
			Texture2D atlasTex = new Texture2D(atlasWidth, atlasHeight);
			atlasTex.SetPixels(baseColors);
			atlasTex.Apply();
			return atlasTex;
		}

		/// <summary>
		/// Index of each part's first material in the merged renderer's material array.
		/// </summary>
		internal struct MergeResult
		{
			public int bodyMaterialTop;
			public int headMaterialTop;
			public int hairMaterialTop;
		}

		/// <summary>
		/// Rebinds each source renderer's bones to same-named transforms found with FindChild under
		/// the pack renderer's root bone, then combines every submesh of body, head and hair as
		/// separate submeshes. Materials are appended in that same order, so the offsets in
		/// MergeResult line up.
		/// </summary>
		internal MergeResult MergeMesh(SkinnedMeshRenderer packRenderer, SkinnedMeshRenderer bodyRenderer, SkinnedMeshRenderer headRenderer, SkinnedMeshRenderer hairRenderer, bool useOriginalBody)
		{
			SkinnedMeshRenderer[] targetRenderers = new SkinnedMeshRenderer[]
			{
				bodyRenderer,
				headRenderer,
				hairRenderer,
			};

			MergeResult result;
			result.bodyMaterialTop = 0;
			// With 2 body materials and 1 head material, head starts at 2 and hair at 3.
			result.headMaterialTop = result.bodyMaterialTop + bodyRenderer.sharedMaterials.Length;
			result.hairMaterialTop = result.headMaterialTop + headRenderer.sharedMaterials.Length;

			Transform packTransform = packRenderer.rootBone;

			Transform[][] bonesList = new Transform[targetRenderers.Length][];
			for (int tp = 0; tp < targetRenderers.Length; ++tp)
			{
				var bones = targetRenderers[tp].bones;
				var list = new Transform[bones.Length];
				bonesList[tp] = list;
				for (int i = 0; i < bones.Length; ++i)
				{
					Transform t = packTransform.FindChild(bones[i].name);
					list[i] = t;
				}
			}

			var mats = new List<Material>();
			var bones2 = new List<Transform>();
			Mesh combinedMesh = new Mesh();
			var combineInstances = new List<CombineInstance>();
			for (int tp = 0; tp < targetRenderers.Length; ++tp)
			{
				var smr = targetRenderers[tp];
				var bones = bonesList[tp];

				mats.AddRange(smr.sharedMaterials);

				for (var sub = 0; sub < smr.sharedMesh.subMeshCount; sub++)
				{
					var combine = new CombineInstance();
					combine.mesh = smr.sharedMesh;
					combine.subMeshIndex = sub;
					combineInstances.Add(combine);
					bones2.AddRange(bones);
				}
			}

			combinedMesh.name = "MergeMesh";
			combinedMesh.CombineMeshes(combineInstances.ToArray(), false, false);
			// The hair's first material slot is replaced by the shared hair material from
			// Resources.
			mats[result.hairMaterialTop] = HairMaterial;

			packRenderer.name = NAME_PACK;
			packRenderer.sharedMesh = combinedMesh;
			packRenderer.bones = bones2.ToArray();
			packRenderer.sharedMaterials = mats.ToArray();

			// Casting is turned on only where the platform supports shadows; receiving stays off.
			if (SystemInfo.supportsShadows)
			{
				packRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
				packRenderer.receiveShadows = false;
			}

			if (!useOriginalBody)
			{
				// Reading materials instead of sharedMaterials gives the renderer its own
				// instances, so the shader and colour changes do not touch shared assets.
				var bodyMaterial = packRenderer.materials[result.bodyMaterialTop];
				bodyMaterial.shader = BodyShader;
				bodyMaterial.color = DefaultMaterialColor;
			}

			var headMaterial = packRenderer.materials[result.headMaterialTop];
			headMaterial.shader = HeadShader;
			headMaterial.color = DefaultMaterialColor;

			return result;
		}
		/// <summary>
		/// Value key for one hair, head, body and player type combination, compared field by field.
		/// </summary>
		internal struct ModelId : System.IEquatable<ModelId>
		{
			public int hair;
			public int head;
			public int body;
			public PlayerType playerType;
			public ModelId(AvatarInfomation info)
			{
				this.hair = info.hairMesh;
				this.head = info.headMesh;
				this.body = info.bodyMesh;
				this.playerType = info.playerType;
			}
			public override int GetHashCode()
			{
				// Packs fields into bit ranges: hair 1, head 2, body 3, type 1 gives 262144 | 64 |
				// 12 | 1 = 262221. The ranges overlap once body or head grow large enough, which
				// only causes shared hashes, since Equals still compares every field.
				return ((hair) << (18))
					| ((head) << (5))
					| ((body) << (2))
					| (int)playerType;
			}
			public override bool Equals(System.Object obj)
			{
				// Only a boxed ModelId can compare equal.
				if (obj != null && obj.GetType() == this.GetType())
				{
					return this.Equals((ModelId)obj);
				}
				return false;
			}
			public bool Equals(ModelId id)
			{
				return this.hair == id.hair &&
						this.head == id.head &&
						this.body == id.body &&
						this.playerType == id.playerType;
			}
			public static bool operator ==(ModelId l, ModelId r)
			{
				return l.Equals(r);
			}
			public static bool operator !=(ModelId l, ModelId r)
			{
				return !l.Equals(r);
			}
		}

		/// <summary>
		/// Runs lazily as an iterator: nothing loads until enumeration, and each enumeration
		/// repeats the data setup. It builds the avatar from the footballer's data, the user's
		/// uniform for that position and the club's uniform number, then yields six bundle names in
		/// order: hair model, head model, body model, skin texture, face-all texture, hair texture.
		/// </summary>
		public static IEnumerable<string> AssetBundlesForAvatar(long footballer_id)
		{
			DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.LoadIfEmpty(-1);
			var pcf = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get((int)footballer_id);

			var uni = new UniformAvatarInfomation();
			var userData = GameStateManager.mUserData.mValue;
			uni.CopyFrom(userData.UniformFor(pcf.position_id));
			uni.SetItem(userData.UniformItemSetFor(pcf.position_id));

			int uniformNumber = ClubInfoClient.Footballer.UniformNumber((PositionId)pcf.position_id);

			var info = new PlayerAvatarInfomation();
			info.number = uniformNumber;
			info.person = pcf.GetPersonAvatarInfomation();
			info.uniform = uni;

			var avatarInfo = new AvatarInfomation();
			UnityEngine.Color32[] rawTexture = null;
			avatarInfo.SetInfomation(info, rawTexture);

			{
				var path = AssetBundleDataManager.GetAssetModelName(AssetBundleData.MODEL_TYPE.HAIR_MODEL, avatarInfo.hairMesh);
				yield return path;
			}
			{
				var path = AssetBundleDataManager.GetAssetModelName(AssetBundleData.MODEL_TYPE.HEAD_MODEL, avatarInfo.headMesh);
				yield return path;
			}
			{
				var path = AssetBundleDataManager.GetAssetModelName(AssetBundleData.MODEL_TYPE.BODY_MODEL, avatarInfo.bodyMesh);
				yield return path;
			}
			{
				var setId = avatarInfo.bodyPartTextureDesign[(int)BodyPart.Skin];
				var path = AssetBundleDataManager.GetAssetModelName(AssetBundleData.MODEL_TYPE.SKIN_TEXTURE, setId);
				yield return path;
			}
			{
				var path = AssetBundleDataManager.GetAssetModelName(AssetBundleData.MODEL_TYPE.FACEALL_TEXTURE, avatarInfo.face_all_id);
				yield return path;
			}
			{
				var path = AssetBundleDataManager.GetAssetModelName(AssetBundleData.MODEL_TYPE.HAIR_TEXTURE, avatarInfo.hairTexture);
				yield return path;
			}
		}
		/// <summary>
		/// Joins the legacy common bundle with the goalkeeper and field player preview bundles;
		/// Distinct lists a bundle the two share only once, and ToArray runs both iterators
		/// immediately.
		/// </summary>
		public static string[] AssetBundlesForInitialClubCustomization()
		{
			var commonBundles = new[]{LEGACY_COMMON_ASSETBUNDLE};

			long yourGoalkeeperID = ClubInfoClient.ClubInfoDesignSelectWindow.GetPreviewFootballerID(true);
			long yourFieldPlayerID = ClubInfoClient.ClubInfoDesignSelectWindow.GetPreviewFootballerID(false);

			var bodyBundles1 = AssetBundlesForAvatar(yourGoalkeeperID);
			var bodyBundles2 = AssetBundlesForAvatar(yourFieldPlayerID);

			var required = commonBundles.Concat(bodyBundles1).Concat(bodyBundles2).Distinct().ToArray();

			return required;
		}
	}
}
