/*
 * Builds and runs a rotating carousel of top-screen banners. Create starts the createBanner
 * coroutine, but only after Start has run. createBanner filters TopBannerDataManager data by
 * region, level limit and time window, sorts it by seq, and fills the background and per-banner
 * texture caches: assistant images, item icons, or footballer avatars rendered to a texture. It
 * then hands content holders to the DynamicScrollList. While m_isBannerDisplay is true,
 * updateBannerChange centers the next banner every e_BaneerAutoChangeTime seconds unless a pointer
 * is held, and OnCenter and updateLight keep the indicator lights in step. Clicks route through
 * onClickBanner to the browser, a web-view dialog, or a scene change; some scenes are reached
 * through menu calls registered in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using DataBase;

public class TopBannerManager : MonoBehaviour {

	/// <summary> バナープレハブ </summary>
	public GameObject e_BannerPrefab;

	/// <summary>
	/// Arrow objects, shown only when the carousel holds more than one content item.
	/// </summary>
	public GameObject[] e_Arrows;

	public RectTransform e_BannerParent;
	[SerializeField]
	/// <summary> 選手のランタイムのクリップ名 </summary>
	public string e_PlayerRuntimeAnimationName;
	[SerializeField]
	/// <summary> 選手のモーション名 </summary>
	public string e_PlayerMotionName;
	[SerializeField]
	public string e_BackgroundAssetPath;

	/// <summary>
	/// Loaded once from the scout animator bundle and reused for every footballer render; it stays
	/// null until a footballer banner has been filtered in.
	/// </summary>
	private RuntimeAnimatorController m_runtimeAnimationControllerCache = null;
	public float e_CaptureRotationY = 180;

	/// <summary>
	/// Avatar under construction during a footballer render, kept so that OnDisable can destroy it
	/// if the component is disabled mid-render.
	/// </summary>
	private GameObject m_CreatingFootballerObject;

	/// <summary> ユニフォーム作成用のデフォルト背番号 </summary>
	private static int UNIFORM_NUMBER = 10;

	public DynamicScrollList e_ScrollList;
	/// <summary>
	/// If fewer banners pass the filter than this value, the whole set is repeated until the list
	/// reaches it.
	/// </summary>
	public int e_ScrollMinItem = 4;

	public iTweenEvent e_ShowTween;

	public RectTransform e_LightParent;

	public GameObject e_LightObject;

	public Sprite e_LightOn;
	public Sprite e_LightOff;

	/// <summary>
	/// Seconds a banner stays centered before the auto-advance moves on.
	/// </summary>
	public float e_BaneerAutoChangeTime = 15.0f;

	/// <summary>
	/// Loop condition of updateBannerChange; clearing it in Clear, OnDisable or a new createBanner
	/// ends the loop at its next check.
	/// </summary>
	private bool m_isBannerDisplay = false;

	private float m_changeTime = 0;

	/// <summary>
	/// Position in m_contentHolder of the banner currently centered.
	/// </summary>
	private int m_currentContentIndex;

	public CenterOnChild e_CenterOnChild;

	public ScrollRect e_ScrollRect;

	/// <summary>
	/// Set on pointer down and cleared by a non-drag pointer up or by OnCenter; while it is set,
	/// the auto-change timer is held at zero.
	/// </summary>
	private bool m_isPointerDown = false;

	/// <summary> 外部リンクURLスキーム </summary>
	private static string EXTERNAL_URL_SCHEME = "external://";

	/// <summary>
	/// The filtered, seq-sorted banners; the indicator lights are indexed by position in this list.
	/// </summary>
	private List<TopBannerData> m_bannerDataList = new List<TopBannerData>();

	/// <summary>
	/// Banner textures keyed by banner id.
	/// </summary>
	private Dictionary<int, Texture> m_textureCache = new Dictionary<int, Texture>();

	/// <summary>
	/// Billboard backgrounds keyed by the banner data's image string.
	/// </summary>
	private Dictionary<string, Texture> m_backgroundCache = new Dictionary<string, Texture>();

	private List<Image> m_lightImages = new List<Image>();

	/// <summary>
	/// The items actually shown, including the repeats added to reach e_ScrollMinItem.
	/// </summary>
	private List<TopBannerContentHolder> m_contentHolder = new List<TopBannerContentHolder>();

	/// <summary>
	/// Lets Create start only one build until Clear resets it.
	/// </summary>
	private bool m_isCreated = false;
	/// <summary>
	/// Create does nothing until this is set, because the scene routing table is filled in Start.
	/// </summary>
	private bool m_isCallStart = false;

	/// <summary> 検索先に経由するシーン名定義 </summary>
	private Dictionary<SceneChanger.SceneName, System.Action> m_sceneChangeProcess = new Dictionary<SceneChanger.SceneName, System.Action>();

	/// <summary>
	/// Per-item payload handed to the scroll list: the banner data, its background and texture, and
	/// callbacks back into this manager.
	/// </summary>
	public class TopBannerContentHolder {
		public int m_ContentIndex;
		public TopBannerData m_Data;
		public Texture m_Background;
		public Texture m_Texture;
		public System.Action<TopBannerData> m_OnClick;
		public System.Action m_OnPointerDown;
		public System.Action m_OnPointerUp;
		public TopBannerContentHolder( TopBannerData data , Texture background , Texture texture , System.Action<TopBannerData> on_click , System.Action on_pointer_down , System.Action on_pointer_up ){
			m_Data = data;
			m_Background = background;
			m_Texture = texture;
			m_OnClick = on_click;
			m_OnPointerDown = on_pointer_down;
			m_OnPointerUp = on_pointer_up;
		}
	}

	void Start () {

		m_isCallStart = true;

		setActiveAroows(false);

		// Scenes listed here are reached through menu calls instead of a plain SceneChange;
		// goNextScene checks this table first.
		m_sceneChangeProcess = new Dictionary<SceneChanger.SceneName, System.Action>();
		m_sceneChangeProcess.Add( SceneChanger.SceneName.CUP , goCup );
		m_sceneChangeProcess.Add( SceneChanger.SceneName.CAREER , goCareer );
		m_sceneChangeProcess.Add( SceneChanger.SceneName.UNION_CUP_TOP_MENU , goUnion );
		m_sceneChangeProcess.Add( SceneChanger.SceneName.ARENA_LEAGUE , goArena );
		m_sceneChangeProcess.Add( SceneChanger.SceneName.DAILY_TRAINING , goDailyTraining );
		m_sceneChangeProcess.Add( SceneChanger.SceneName.STUDY_ABROAD , goAbroad );
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	public void Clear(){
		// Items are hidden rather than destroyed; resetting m_isCreated lets the next Create
		// rebuild the carousel.
		setActiveAroows(false);
		m_isBannerDisplay = false;
		clearLight();
		foreach(Transform child in this.e_BannerParent){
			child.gameObject.SetActive(false);
		}

		m_isCreated = false;
	}

	/// <summary>
	/// 生成.
	/// </summary>
	public void Create(){
		// Master data is loaded even before Start has run, so it is ready when a later Create
		// builds.
		if(TopBannerDataManager.Count == 0){
			TopBannerDataManager.Instance.Load();
		}

		// Returning here before m_isCreated is set means a Create called later still builds.
		if(m_isCallStart == false){
			return;
		}

		if(m_isCreated){
			return;
		}
		m_isCreated = true;
		StartCoroutine( createBanner() );
	}

	/// <summary> 更新バナー切り替え </summary>
	private IEnumerator updateBannerChange(){
		while(this.m_isBannerDisplay){
			// Once the timer passes the interval, a held pointer only restarts the timer;
			// otherwise the carousel advances.
			if(m_changeTime > this.e_BaneerAutoChangeTime){
				if(this.m_isPointerDown){
					this.m_changeTime = 0;
				}else{
					// 少しずらす
					Vector2 localPosition = this.e_BannerParent.anchoredPosition;
					localPosition.x += -0.1f;
					this.e_BannerParent.anchoredPosition = localPosition;

					yield return null;

					// 次のデータ取得
					int next_index = m_currentContentIndex + 1;
					// Wraps around: with 4 items and current index 3, next is (3+1)%4 = 0.
					next_index = next_index % m_contentHolder.Count;
					List<TopBanner> child_list = new List<TopBanner>();
					foreach(Transform child in this.e_BannerParent){
						child_list.Add( child.GetComponent<TopBanner>() );
					}
					// Finds the live child whose ContentIndex matches; if there is none, the timer
					// restarts and the next try comes a full interval later.
					TopBanner next_banner = child_list.Find( banner => banner.ContentIndex == m_contentHolder[next_index].m_ContentIndex );
					if(next_banner == null){
						this.m_changeTime = 0;
						continue;
					}
					this.m_currentContentIndex = next_index;
					this.e_CenterOnChild.CenterOn(next_banner.transform);
					// The light follows the banner id's position in m_bannerDataList, so repeated
					// copies of a banner light the same indicator.
					updateLight( m_bannerDataList.FindIndex(data => data.id == next_banner.Id ) );
					m_changeTime = 0;
				}
			}else{
				// The timer advances only in this branch, by one frame's delta per yield.
				this.m_changeTime += Time.deltaTime;
				if(this.m_isPointerDown){
					this.m_changeTime = 0;
				}
				yield return null;
			}
		}
	}

	/// <summary>
	/// バナー生成
	/// </summary>
	/// <returns>The banner.</returns>
	private IEnumerator createBanner(){

		// OFF
		this.m_isBannerDisplay = false;
		// Old lights and items are cleared before any early exit, so empty data leaves an empty
		// carousel with m_isCreated still true.
		this.clearLight();
		foreach(Transform child in this.e_BannerParent){
			child.gameObject.SetActive(false);
		}

		var all_data = TopBannerDataManager.AllData;

		// 持っているものが無い
		if( all_data == null || all_data.Count == 0 ){
			yield break;
		}

		// name以外のソート情報を取得
		int club_level = GameStateManager.mUserData.mValue.level;
		List<TopBannerData> need_data_list = new List<TopBannerData>(all_data);

		// 条件が合わないものを削除
		need_data_list.RemoveAll(data => !data.IsOkRegionGroup() || ( data.limit_level != 0 && club_level > data.limit_level ) || !GameStateManager.IsWithinTheTime(data.time_zone_type, data.start_at, data.end_at) );

		if(need_data_list.Count <= 0){
			yield break;
		}

		// データ更新でTextureを更新する必要があるのでキャッシュは維持しない
		var inUseCache = m_textureCache.Where( pair => need_data_list.Any( data => data.id == pair.Key ) );
		// Textures for banners no longer shown are dropped; the ones kept are not rebuilt by
		// cacheTexture.
		m_textureCache = inUseCache.ToDictionary( pair => pair.Key , pair => pair.Value );

		need_data_list.Sort( ( a , b ) => a.seq - b.seq );
		m_bannerDataList = need_data_list;

		// Must run before cacheTexture, because footballer rendering skips banners when the
		// controller is null.
		cacheRuntimeAnimationControllerIfNeed(need_data_list);

		// 背景キャッシュ
		yield return StartCoroutine( cacheBackgroundImage(need_data_list) );

		// テクスチャをキャッシュ
		yield return StartCoroutine( cacheTexture(need_data_list) );

		List<TopBannerContentHolder> content_data_list = new List<TopBannerContentHolder>();
		foreach(TopBannerData data in need_data_list)
		{
			Texture background = null;
			Texture texture = null;
			// A missing cache entry leaves a null background or texture in the holder.
			if(m_backgroundCache.ContainsKey( data.image )){
				background = m_backgroundCache[data.image];
			}
			if(m_textureCache.ContainsKey( data.id )){
				texture = m_textureCache[data.id];
			}
			content_data_list.Add( new TopBannerContentHolder( data , background , texture , onClickBanner , onPointerDown , onPointerUp ) );
		}

		// 最小表示数以下なら同じ物を追加していく 
		List<TopBannerContentHolder> contentList = new List<TopBannerContentHolder>( content_data_list );

		// もともと１つしか表示できないもの以外
		while(contentList.Count != 1 && content_data_list.Count < this.e_ScrollMinItem){
			foreach(TopBannerContentHolder content in contentList){
				content_data_list.Add( content );
			}
		}

		// ContentIndexは表示されてるもののIndexであり同じものは同じIndexになる
		var contentIndex = 0;
		// Repeats are the same holder objects, so each holder keeps the last index assigned to it.
		// For A,B,A,B, A ends with 2 and B with 3.
		foreach(TopBannerContentHolder content in content_data_list){
			content.m_ContentIndex = contentIndex++;
		}
		m_contentHolder = new List<TopBannerContentHolder>( content_data_list );

		this.e_ScrollList.Create( content_data_list.ToArray() , 0 );

		// Arrows depend on the repeated item count, while lights use the number of distinct
		// banners.
		setActiveAroows( content_data_list.Count > 1 );

		// 枠表示
		this.initLight( need_data_list.Count );

		// フレーム表示
		this.e_ShowTween.Play();

		m_isBannerDisplay = true;
		this.m_changeTime = 0;

		this.e_CenterOnChild.Stop();
		// Read after the reassignment above, so this is the first holder's final index.
		m_currentContentIndex = content_data_list[0].m_ContentIndex;

		// A single item disables dragging and never starts the auto-advance.
		this.e_ScrollRect.enabled = ( m_contentHolder.Count > 1 );

		// スクロールしてない間
		if(m_contentHolder.Count > 1){
			StartCoroutine(updateBannerChange());
		}

	}

	/// <summary>
	/// アセット情報キャッシュ
	/// </summary>
	/// <returns>The banner texture.</returns>
	/// <param name="data_list">Data list.</param>
	private IEnumerator cacheTexture(List<TopBannerData> data_list){

		foreach(TopBannerData data in data_list)
		{
			// Each banner is awaited in turn, so footballer renders run one at a time through
			// m_CreatingFootballerObject.
			yield return StartCoroutine( cacheTexture(data) );
		}
	}

	/// <summary>
	/// バナー毎のアセット情報キャッシュ
	/// </summary>
	/// <returns>The banner texture.</returns>
	/// <param name="data">Data.</param>
	private IEnumerator cacheTexture(TopBannerData data){

		// Ids already cached are skipped.
		if(m_textureCache.ContainsKey(data.id))
		{
			yield break;
		}

		// Other display types add no entry, so their holders get a null texture.
		var type = data.display_type;
		if(type == TopBannerData.DisplayType.ASSISTANT){
			yield return StartCoroutine( cacheAssistantTexture(data) );
		}else if(type == TopBannerData.DisplayType.ITEM){
			yield return StartCoroutine( cacheItemTexture(data) );
		}else if(type == TopBannerData.DisplayType.FOOTBALLER){
			yield return StartCoroutine( cacheFootBallerTexture(data) );
		}
	}

	/// <summary>
	/// アシスタントマネージャキャッシュ
	/// </summary>
	/// <returns>The assistant texture.</returns>
	/// <param name="data">Data.</param>
	private IEnumerator cacheAssistantTexture(TopBannerData data){
		if(data.display_type != TopBannerData.DisplayType.ASSISTANT){
			yield break;
		}

		Texture texture = null;
		AssistantData assistant = AssistantDataManager.Get(data.display_target_id);

		if(assistant == null) {
			Destroy(this.gameObject);
			yield break;
		}

		// assetbundle_no 0 loads from the Resources folder; any other number names the bundle
		// through IMAGE_AST_FILE_NAME.
		if(assistant.assetbundle_no == 0){
			texture = Resources.Load<Texture>(AssistantImage.RES_FOLDER + assistant.image);
		}else{
			string file_name = string.Format(AssistantDataManager.IMAGE_AST_FILE_NAME, assistant.assetbundle_no);
			AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(file_name);
			
			if(bundle == null)
			{
				Destroy(this.gameObject);
				yield break;
			}
			// スプライト取得
			Sprite spr = bundle.LoadAsset(assistant.image, typeof(Sprite)) as Sprite;
			
			// The Sprite asset is tried first and its texture is taken; loading the asset as a
			// Texture is the fallback.
			if(spr)
			{
				texture = spr.texture;
				
				Resources.UnloadAsset(spr);
			}
			else
			{
				texture = bundle.LoadAsset(assistant.image , typeof(Texture)) as Texture;
			}

			yield return null;
		}
		// The entry is added even when the texture is null, so that id is not retried while it
		// stays cached.
		m_textureCache.Add(data.id , texture);
	}

	/// <summary>
	/// アイテムデータキャッシュ
	/// </summary>
	/// <returns>The item texture.</returns>
	/// <param name="data">Data.</param>
	private IEnumerator cacheItemTexture(TopBannerData data){

		if(data.display_type == TopBannerData.DisplayType.ITEM)
		{
			ItemData item = ItemDataManager.Get(data.display_target_id);
			// An unknown item adds no entry, so it is tried again on the next build.
			if(item != null){
				Texture texture = item.LoadIcon();
				m_textureCache.Add(data.id , texture);
				yield return null;
			}
		}
	}

	/// <summary>
	/// ユニフォームテクスチャの生成
	/// </summary>
	/// <returns>The uniform texure.</returns>
	/// <param name="uniform">Uniform.</param>
	public static Color32[] CreateUniformTexure(UniformAvatarInfomation uniform){

		// AtlasBodyTex receives the ids in this order (pants, shirt, socks, shoes, then -1), so
		// the order must be kept.
		int[] uniform_ids = new int[]
		{
			uniform.pants_id,
			uniform.shirt_id,
			uniform.socks_id,
			uniform.shoes_id,
			-1,
		};

		return GameStateManager.AtlasBodyTex( uniform_ids );
	}

	/// <summary>
	/// 外国人プレイヤーキャッシュ
	/// </summary>
	/// <returns>The foot baller texture.</returns>
	/// <param name="data">Data.</param>
	private IEnumerator cacheFootBallerTexture(TopBannerData data){
		// Without the animator controller, footballer banners get no texture.
		if(data.display_type == TopBannerData.DisplayType.FOOTBALLER
			&& m_runtimeAnimationControllerCache != null)
		{
			PcFootballerData pcFootballerData = PcFootballerDataManager.Get( data.display_target_id );

			if(pcFootballerData == null)
			{
				yield break;
			}

			// The uniform comes from the banner data, not from the footballer.
			UniformAvatarInfomation uniformInfo = data.mUniform;

			if(uniformInfo == null){
				yield break;
			}

			Color32[] uniform = CreateUniformTexure(uniformInfo);

			PlayerAvatarInfomation player = new PlayerAvatarInfomation();
			// Number and body_size are fixed values for every rendered banner footballer.
			player.number = UNIFORM_NUMBER;
			player.person = pcFootballerData.GetPersonAvatarInfomation();
			player.person.body_size = 2;
			player.uniform = uniformInfo;
			PlayerAvatar.AvatarInfomation player_info = new PlayerAvatar.AvatarInfomation();
			player_info.SetInfomation(player,uniform);

			PlayerAvatar.AvatarController avatarController = PlayerAvatar.AvatarController.Create(player_info, true);

			this.m_CreatingFootballerObject = avatarController.gameObject;

			// The avatar builds over several frames; rendering must wait until the model exists.
			while(avatarController.IsBuiltModel == false)
			{
				yield return null;
			}

			// The model's first child is turned by e_CaptureRotationY, 180 by default.
			Transform instantiate = avatarController.transform.GetChild(0);

			// 回転
			instantiate.localRotation = Quaternion.Euler(0, this.e_CaptureRotationY, 0);

			RenderPlayer.RenderSetting rs = new RenderPlayer.RenderSetting();
			rs.mUseBodySize = true;
			rs.mMotion = this.e_PlayerMotionName;
			rs.mMotionNormalizedTime = 0.0f;
			rs.mCameraType = RenderPlayer.CameraType.TOP_BANNER;
			rs.mSize = RenderPlayer.ResolutionSize.SIZE_256;
			rs.mAnimationController = this.m_runtimeAnimationControllerCache;

			// The render is asynchronous: the callback stores the texture and sets is_comp, which
			// the loop below polls once per frame.
			bool is_comp = false;
			Texture texture = null;

			RenderPlayer.SetImageCallBack call_back = (texture2d)=>{
				is_comp = true;
				texture = texture2d;
			};

			RenderPlayer.mInstance.RenderRequest(avatarController , rs , call_back );

			while(is_comp == false){
				yield return null;
			}
			m_textureCache.Add(data.id , texture);
			// The avatar is destroyed once captured, and the field is cleared so OnDisable does
			// not destroy it again.
			GameObject.Destroy(avatarController.gameObject);

			this.m_CreatingFootballerObject = null;
		}
	}
	/// <summary>
	/// 背景キャッシュ
	/// </summary>
	/// <returns>The background texture.</returns>
	/// <param name="data_list">Data list.</param>
	private IEnumerator cacheBackgroundImage(List<TopBannerData> data_list){

		HashSet<int> backgroundList = new HashSet<int>();

		foreach(TopBannerData data in data_list){
			// Images are parsed as numbers, so duplicates collapse to one load. Keys are stored in
			// the number's string form, so image "12" gives key "12".
			backgroundList.Add( int.Parse(data.image) );
		}

		// Backgrounds no longer referenced are dropped from the cache.
		var inUseCache = m_backgroundCache.Where( pair => backgroundList.Any(data => data.ToString() == pair.Key)  );
		m_backgroundCache = inUseCache.ToDictionary( pair => pair.Key , pair => pair.Value );

		foreach(int banner_image in backgroundList)
		{
			if(!m_backgroundCache.ContainsKey(banner_image.ToString()))
			{
				string file_name = AssetDataDef.FILE_NAME_BILLBOARD;
				
				// Football mode selects the other billboard bundle.
				if (FootballModeSelect.IsFootballMode)
				{
					file_name = AssetDataDef.FILE_NAME_BILLBOARD_UEFALEAGUE;
				}
				
				AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal( file_name );

				// テクスチャを取得
				Texture texture = bundle.LoadAsset("Billboard_" + banner_image.ToString()) as Texture;
				
				m_backgroundCache.Add( banner_image.ToString() , texture );
			}
		}

		// All loading here is synchronous, so the coroutine finishes within one frame.
		yield break;
	}

	/// <summary>
	/// 必要に応じてランタイムアニメーション情報を作成しておく
	/// </summary>
	/// <param name="data_list">Data list.</param>
	private void cacheRuntimeAnimationControllerIfNeed(List<TopBannerData> data_list){

		if(data_list == null || data_list.Count == 0){
			return;
		}

		// Once loaded, the controller is kept for the component's lifetime and never reloaded.
		if(m_runtimeAnimationControllerCache != null){
			return;
		}

		// The bundle is read only if at least one banner is a footballer.
		bool any = data_list.Any( data => data.display_type == TopBannerData.DisplayType.FOOTBALLER );

		if(!any){
			return;
		}

		var file_name = AssetBundleData.GetScoutAssetFileName(AssetBundleData.SCOUT.ANIMATOR);
		AssetBundle bundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(file_name);

		m_runtimeAnimationControllerCache = ( bundle.LoadAsset( this.e_PlayerRuntimeAnimationName , typeof(RuntimeAnimatorController) ) as RuntimeAnimatorController );

		// Only logged; footballer banners then render no texture.
		if(m_runtimeAnimationControllerCache == null){
			Debug.LogError(this.e_PlayerRuntimeAnimationName + "が存在しません");
		}
	}

	private void setActiveAroows( bool flag ){
		foreach( var  arrow in this.e_Arrows ){
			arrow.SetActive(flag);
		}
	}

	/// <summary>
	/// 広告クリック
	/// </summary>
	/// <param name="data">Data.</param>
	private void onClickBanner(TopBannerData data){

		// During a tutorial, banner clicks are ignored.
		if(TutorialManager.mInstance.IsButtonDisable())
		{
			return;
		}

		// A banner without a link ignores the click with no sound or logging.
		if(string.IsNullOrEmpty(data.link)){
			Debug.Log("Click TopBanner no load url");
			return;
		}

		Sound.PlayDecideSE();

		// Records the clicked banner id through the logging call.
		BellevoFlurryManager.FlurryLogEventTopBanner(data.id);

		// 有効期限チェック
		if(!GameStateManager.IsBeforeTime(data.time_zone_type ,data.end_at))
		{
			DialogManager.GetInstance().CallAppliDialogBase(TextDataManager.Change("MSG_TOP_ERROR_BANNER")
														  ,	BaseDialog.ButtonType.Ok
														  ,	(Dialog dialog, int result) => {}
														  ,true);
			return;
		}

		// The external prefix is removed and the rest goes to OpenURL; https or <url> links open
		// in the web-view dialog; any other link is treated as a scene name.
		if(data.link.StartsWith(TopBannerManager.EXTERNAL_URL_SCHEME))
		{
			// 外部リンク
			Application.OpenURL(data.link.Replace( TopBannerManager.EXTERNAL_URL_SCHEME , string.Empty ));
		}
		else if(data.link.StartsWith("https://") || data.link.StartsWith("<url>")){
			openNewsDialog(data.link);
		}else{
			goNextScene(data);
		}
	}

	private void onPointerDown(){
		this.m_isPointerDown = true;
		this.m_changeTime = 0;
	}

	private void onPointerUp(){

		// During a drag the pointer flag stays set; OnCenter clears it when the drag settles.
		this.m_changeTime = 0;

		if(this.e_CenterOnChild.IsDrag){
			this.m_changeTime = 0;
			return;
		}
		
		this.m_isPointerDown = false;
	}

	private void goNextScene(TopBannerData data)
	{
		string destSceneName = data.link;

		// 遷移。
		SceneChanger.SceneName scene_name = SceneChanger.Instance.SceneNameIndexOf(destSceneName);
		// Unknown scene names are only logged.
		if(scene_name == SceneChanger.SceneName.INVALID){
			Debug.Log("遷移できないページ = " + destSceneName);
			return;
		}

		// The banner's unlock_content_id is cast to the stage to check; a locked stage shows a
		// dialog instead of navigating.
		UnlockContentStageManager.UnlockStage stage = (UnlockContentStageManager.UnlockStage)data.unlock_content_id;

		// ロックされている場合
		if(UnlockContentStageManager.IsLocked(stage)){
			DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_TOP_BANNER_D_LOCKED")
													    , BaseDialog.ButtonType.Ok
			 											,	(Dialog dialog, int result) => {}
			 											, true);
			return;
		}

		// Menu-routed scenes run their registered action instead of a direct SceneChange.
		if(m_sceneChangeProcess.ContainsKey(scene_name)){
			m_sceneChangeProcess[scene_name].Invoke();
			return;
		}

		SceneChanger.Instance.SceneChange(scene_name);
	}

	/// <summary>
	/// カップ遷移
	/// </summary>
	private void goCup(){
		MenuCommon.Instance.OnButtonClickGame((int)MenuCommon.SUBMENU_GAME_PANELS.CUP);
	}
	/// <summary>
	/// キャリア遷移
	/// </summary>
	private void goCareer(){
		MenuCommon.Instance.OnButtonClickGame((int)MenuCommon.SUBMENU_GAME_PANELS.CAREER);
	}
	/// <summary>
	/// ユニオン遷移
	/// </summary>
	private void goUnion(){
		// Sets TOP as the scene the union cup menu was entered from before switching.
		UnionCupDataManager.mUnionCupTopMenuFromScene = SceneChanger.SceneName.TOP;
		UnionCupDataManager.GetInstance().GoToUnionCupSceneFromMenu();
	}

	/// <summary>
	/// アリーナ遷移
	/// </summary>
	private void goArena(){
		MenuCommon.Instance.OnButtonClickGame((int)MenuCommon.SUBMENU_GAME_PANELS.ARENA);
	}
	/// <summary>
	/// 日替わりトレーニング遷移
	/// </summary>
	private void goDailyTraining(){
		MenuCommon.Instance.OnButtonClickTraining((int)MenuCommon.SUBMENU_TRAINING_PANELS.DAILY);
	}
	/// <summary>
	/// 留学遷移
	/// </summary>
	private void goAbroad(){
		MenuCommon.Instance.OnButtonClickTraining((int)MenuCommon.SUBMENU_TRAINING_PANELS.ABROAD);
	}

	/// <summary>
	/// NEWSのWebViewDialogを開く
	/// </summary>
	private void openNewsDialog(string link){
		string url = getNewUrl(link);
		DialogManager.mInstance.CallWebViewDialog(WebViewDialog.ButtonType.Close
		                                          , TextDataManager.Change("MSG_WEBNEWS_T_TITLE_TOP")
		                                          , string.Empty
		                                          , url
		                                          , false
												  , (Dialog d, int r) => {}
												  , true);
	}

	/// <summary>
	/// <url>をサイトのURLに置換し、URLに共通パラメータを付加します
	/// 引数にそもそも<url>が無い場合は置換せず、そのまま返します
	/// </summary>
	private string getNewUrl(string link)
	{
		// Every placeholder is replaced wherever it occurs; if user data or the network manager is
		// missing, the literal "null" is inserted.
		string apply_link = link;
		UserData user_data = GameStateManager.mUserData.mValue;

		var net = NetworkManager.Instance;
		//サイトURLの置換
		apply_link = apply_link.Replace("<url>", (net != null) ? net.site_URL : "null");
		//リージョン情報置換
		apply_link = apply_link.Replace(
			"<region_id>", 
			user_data == null ? "null" : user_data.region_id.ToString());	//未ログイン時はnull
		//言語情報置換
		apply_link = apply_link.Replace(
			"<language_id>",
			user_data == null ? "null" : user_data.language_id.ToString());	//未ログイン時はnull

		// OS
		apply_link = apply_link.Replace(
			"<client_type>",
			((int)DataBase.DataBasis.GetOsType()).ToString());

		//ホームタウン情報置換
		apply_link = apply_link.Replace(
			"<hometown_id>",
			user_data == null ? "null" : user_data.hometown_id.ToString());	//未ログイン時はnull

		// デバイスID
		apply_link = apply_link.Replace(
			"<xxxasd>",
			net != null ? net.getUniqueID() : "null");

		// セッションID
		apply_link = apply_link.Replace(
			"<session_id>",
			net != null ? net.session_id : "null");

		// ベーシックURLにユーザー情報を付与
		if(apply_link.IndexOf ("http://") >= 0)
		{
			apply_link = apply_link.Replace ("http://", "http://" + WebViewURLUtility.BASIC_URL [(int)WebViewURLUtility.BasicUrl.BANNER]);
		}
		else if (apply_link.IndexOf ("https://") >= 0) 
		{
			apply_link = apply_link.Replace ("https://", "https://" + WebViewURLUtility.BASIC_URL [(int)WebViewURLUtility.BasicUrl.BANNER]);
		}

		return apply_link;
	}

	private void clearLight(){
		// Unity defers Destroy to the end of the frame, so lights created by initLight in the same
		// frame coexist with these until then.
		foreach(RectTransform child in this.e_LightParent){
			GameObject.Destroy(child.gameObject);
		}
	}

	private void initLight(int count){
		
		this.m_lightImages.Clear();
		
		for(int i = 0; i < count; i++)
		{
			// One light per distinct banner; each starts off, and the first is lit at the end.
			GameObject instantiate = GameObject.Instantiate(e_LightObject) as GameObject;
			instantiate.transform.SetParent(e_LightParent, false);
			Image image = instantiate.GetComponent<Image>();
			image.sprite = e_LightOff;
			instantiate.gameObject.SetActive(true);
			m_lightImages.Add(image);
		}
		
		updateLight(0);
	}
	
	private void updateLight(int num){
		
		// Out-of-range values, including -1 from a failed FindIndex, leave the lights unchanged.
		if(num < 0 || num >= m_lightImages.Count){
			return;
		}
		
		foreach(Image light in m_lightImages){
			light.sprite = e_LightOff;
		}
		m_lightImages[num].sprite = e_LightOn;
	}

	/// <summary>
	/// Called with the centered object; a manual swipe clears the pointer flag so the auto-advance
	/// resumes from zero.
	/// </summary>
	public void OnCenter(GameObject target){
		TopBanner banner = target.GetComponent<TopBanner>();
		if(banner == null){
			return;
		}

		if(this.m_isPointerDown){
			this.m_isPointerDown = false;
			this.m_changeTime = 0;
		}
		
		m_currentContentIndex = banner.ContentIndex;
		
		int banner_id = banner.Id;
		int index = m_bannerDataList.FindIndex(data => data.id == banner_id);
		updateLight(index);
	}

	private void OnDisable() {
		// A half-built avatar from an interrupted footballer render is destroyed, and clearing the
		// display flag ends the auto-change loop.
		if(this.m_CreatingFootballerObject != null){
			GameObject.Destroy(this.m_CreatingFootballerObject);
		}
		this.m_CreatingFootballerObject = null;
		this.m_isBannerDisplay = false;
	}

	private void OnDestroy() {
		m_sceneChangeProcess = null;
	}

}
