/*
 * Builds a mob character under this object. init reads the user's uniform items, composes a
 * 256x256 body texture from the uniform layer and a jersey-number texture over the model's own
 * skin texture, instantiates the model prefab from a local asset bundle and parents it here, then
 * loads an animator controller named by eAnimationName. m_model is the shared state: while it
 * exists init does nothing, and Clear or SetActive(false) destroy it so the next init rebuilds.
 * Init stores the shoe options before init reads them. CopyModel clones an existing model instead,
 * skipping the texture work but loading the same animator.
 */
using System;
using System.Text;
using UnityEngine;

namespace Scout
{
	//
	//	モブプレイヤー
	//
	
	[RequireComponent(typeof(Animator))]
	public class MobPlayer : ScoutBase
	{
 
		/// <summary>
		/// NORMAL, RARE and SPECIAL pick entries 0, 1 and 2 of UNIFORM_SHOES_ITEM_ID. NUM counts
		/// them.
		/// </summary>
		public enum SHOES_TEX : int {
			
			NORMAL = 0,
			RARE,
			SPECIAL,
			
			NUM,
			
		};
		
		
		// テクスチャ
		private static int TEXTURE_INDEX_BODY = 0;
		private static int TEXTURE_INDEX_NUMBER = 0;
		
		private static int TEXTURE_INDEX_NUM = 0;
		
		private static int BODY_TEX_POS_X = 0;
		private static int BODY_TEX_POS_Y = 0;
		
		/// <summary>
		/// Entry 0 is the uniform layer, 256 pixels square at (0,0), covering the whole atlas.
		/// Entry 1 is the number, 64 square at x 45, y 142, counted from the top, so it fills
		/// columns 45–108 and rows 142–205.
		/// </summary>
		private readonly int[] TEX_LENGTH = { 256, 64, };
		private readonly int[] TEX_POS_X = { 0, 45, };
		private readonly int[] TEX_POS_Y = { 0, 142, };
		
		// アニメーション
		public string eAnimationName = "";
		/// <summary>
		/// init and CopyModel only apply a controller when eAnimationName is non-empty and
		/// eAnimator is set.
		/// </summary>
		public Animator eAnimator = null;
 
		// モデル
		private GameObject m_model = null;
		// プレハブファイル名
		private readonly string PREFAB_NAME = "MobModel";
		// プレハブが入っているアセットバンドルの番号
		private readonly int PREFAB_ASSETBUNDLE_NO = 1;
		
		private static readonly int[] UNIFORM_SHOES_ITEM_ID = { 131, 132, 133, };
		private static readonly int UNIFORM_NUMBER = 10;
		
		/// <summary>
		/// Set by Init and read by init. Clear leaves them unchanged, so a later rebuild keeps the
		/// same shoes.
		/// </summary>
		private bool m_rarityShoes = false;
		private SHOES_TEX m_shoesTexture = SHOES_TEX.NORMAL;
	
		
		// --------------------------------------------------------
		//	スクリプトをOFFにしてもアクティヴフラグはONのまま
		//	再度SETしたときは最初から
		//	---------------
		#region スクリプトをOFFにしてもアクティヴフラグはONのまま、再度SETしたときは最初から
 
		private void OnEnable()
		{
				// Runs on every enable, but init returns at once while a model exists, so nothing
				// reloads unless the model was destroyed first.
				init();
		}

		#endregion
		 
		// --------------------------------------------------------
		//	非アクティヴ時の処理
		//	---------------
		#region 非アクティヴ時の処理

		/// <summary>
		/// 
		/// </summary>
		/// <param name="active"></param>
		public override void SetActive(bool active)
		{
			// Destroying the model on deactivation lets the next init build a fresh one instead of
			// returning early.
			base.SetActive(active);
	 
			// 非アクティヴ
			if (!active) {
				// お掃除
				if (m_model != null) {
					Destroy(m_model);
					m_model = null;
				}
			}
		}

		#endregion
 
		// --------------------------------------------------------
		//		お掃除
		//	---------------
		#region	お掃除

		/// <summary>
		/// 喋り用やアバター作成で使用
		/// </summary>
		public void Clear()
		{
			if (m_model != null) {
				Destroy(m_model);
				m_model = null;
			}
 
			if (eAnimator != null) {
				// The controller is dropped too, so the next init loads and rebinds it again.
				eAnimator.runtimeAnimatorController = null;
			}
		}

		#endregion
	
		public void Init(bool rarity_shoes = false, SHOES_TEX shoes = SHOES_TEX.NORMAL, bool avatar_create = false)
		{
			// Clearing first stops init from returning early with the previous model. With
			// avatar_create false, the build waits for the next OnEnable.
			Clear();
			
			m_rarityShoes = rarity_shoes;
			m_shoesTexture = shoes;
			
			if (avatar_create) {
				init();
			}
		}
	
		
 
		// --------------------------------------------------------
		//	初期化
		//	---------------
		#region 初期化

		public void init()
		{
			// 既にモデルをロードしていたら、かえる
			if(m_model != null) {
				return;
			}
			
			Color32[] _body_texture = null;
 
			 
			Texture _textrue_body = null;
			Texture _texture_number = null;
			
			// With no user data, _uai keeps its defaults and _body_texture stays null. The atlas
			// step then returns null, and that null becomes the material's texture.
			UserData userData = GameStateManager.mUserData.mValue;
			UniformAvatarInfomation _uai = new UniformAvatarInfomation();
			if(userData != null) {
				_uai.CopyFrom(userData.field_uniform);
				_uai.shirt_id = userData.field_uniform_items.shirt_item_id;
				_uai.pants_id = userData.field_uniform_items.pants_item_id;
				_uai.socks_id = userData.field_uniform_items.socks_item_id;
				_uai.shoes_id = userData.field_uniform_items.shoes_item_id;
				_uai.gloves_id = userData.field_uniform_items.gloves_item_id;
				
				// 限定シューズ
				if (m_rarityShoes) {
					// For example, SHOES_TEX.RARE (1) replaces the equipped shoes with item 132.
					_uai.shoes_id = UNIFORM_SHOES_ITEM_ID[(int)m_shoesTexture];
				}
				
				// テクスチャをロード
				_body_texture = loadUniformTextureCommon(_uai);
			}
 
			// 背番号テクスチャをロード
			var _number = UNIFORM_NUMBER;
			// The format arguments are number_id twice and then the fixed number 10.
			var _number_resource_name = string.Format(PlayerAvatar.PlayerAttributeExtensions.GetNameFormat(PlayerAvatar.BodyPart.Number, PlayerAvatar.PlayerType.FieldPlayer), _uai.number_id, _uai.number_id, _number);
			
			_texture_number = loadTexture(ref _number_resource_name);
			
	 
			// プレハブをロード
			string _asset_bundle_name = AssetBundleData.GetScoutAssetFileName(AssetBundleData.SCOUT.PREFAB);
			// The bundle name is itself a format string, filled with bundle number 1.
			string _path = string.Format(_asset_bundle_name, PREFAB_ASSETBUNDLE_NO);
	 
			if (!string.IsNullOrEmpty(_path) && AssetBundleLoader.mInstance.IsExistFile(_path) && !string.IsNullOrEmpty(PREFAB_NAME)) {
				// アセットバンドルをロード
				AssetBundle _assetbundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(_path);
				if (_assetbundle != null) {
					// アセットをロード
					UnityEngine.Object _prefab = _assetbundle.LoadAsset(PREFAB_NAME, typeof(UnityEngine.Object));
					
					if (_prefab != null) {
						// プレハブからインスタンスを作る
						m_model = Instantiate(_prefab) as GameObject;
						
						// ごみ
						_prefab = null;
					}
				}
				
				// ごみ
				_assetbundle = null;
			}
 
			// 親のTransformにセットする
			if (m_model != null) {
				// With worldPositionStays false, the prefab keeps its own local position, rotation
				// and scale relative to this object.
				m_model.transform.SetParent(this.transform, false);
			}
			
			// 器用にダウンキャストしてレンダラー取らないと、複数マテリアル受け取れないから仕方ない、、
			if(m_model != null && _texture_number != null) {
				// Only the first skinned renderer's first material is retextured. Other renderers
				// keep their prefab textures.
				SkinnedMeshRenderer[] _elements = m_model.GetComponentsInChildren<SkinnedMeshRenderer> ();
				if(_elements != null && _elements.Length > 0 && _elements[0] != null) {	// ここでは先頭だけ取っている
					SkinnedMeshRenderer _smr = _elements[0];
					if(_smr != null && _smr.materials.Length > 0 && _smr.materials[0] != null) {
						// The prefab's current texture is the base that the uniform and number
						// layers are drawn over.
						_textrue_body = _smr.materials[0].mainTexture;
 
						// 作成したテクスチャをセット
						_smr.materials[0].mainTexture = createAtlasBodyTexture(_body_texture, _textrue_body, _texture_number);
					}
		
					// GC
					_smr = null;
				}
		
				// GC
				_elements = null;
			}
			
 
			// アニメーションをロード
			string _animatorbundle_name = AssetBundleData.GetScoutAssetFileName(AssetBundleData.SCOUT.ANIMATOR);
			// If the bundle is missing or eAnimationName is empty, the animator is left as it was.
			if (!string.IsNullOrEmpty(_animatorbundle_name) && AssetBundleLoader.mInstance.IsExistFile(_animatorbundle_name) && 
				!string.IsNullOrEmpty(eAnimationName)) {
				
				// アニメーションのアセットバンドルをロード
				AssetBundle _assetbundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(_animatorbundle_name);  	   	
				if (_assetbundle != null) {
					// アニメーションコントローラーのアセットをロード
					var _controller = _assetbundle.LoadAsset(eAnimationName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
					
					if (_controller != null && eAnimator != null) {
						// アニメーターにアニメーションコントローラーをセット
						eAnimator.runtimeAnimatorController = _controller;
						
						// アニメーションバインド
						eAnimator.Rebind();
					}
		
					// ごみ
					_controller = null;
				}
		
				// GC
				_assetbundle = null;
			}
		
			// ごみ
			if (_body_texture != null) {
				_body_texture = null;
			}
			
			_textrue_body = null;
			_texture_number = null;
			userData = null;
			_uai = null;
		}

		#endregion
	 		
		
		private Color32[] loadUniformTextureCommon(UniformAvatarInfomation uniform)
		{
			int[] ids = { 
				uniform.pants_id, 
				uniform.shirt_id, 
				uniform.socks_id, 
				uniform.shoes_id, 
				-1		/*手袋は白く装着*/ 
			};
			// The returned pixels are copied as a 256x256 layer, so the array needs at least 65536
			// entries.
			return GameStateManager.AtlasBodyTex(ids, null);
			
		}
		
		private Texture2D createAtlasBodyTexture(Color32[] _body_textures, Texture _skin_tex, Texture _number_tex)
		{
			// アトラス体テクスチャを作成
			if (_body_textures != null && _skin_tex != null && _number_tex != null) {
				// キャスト
				var _skin_tex2d1 = _skin_tex as Texture2D;
				var _number_tex2d = _number_tex as Texture2D;
				
				if (_skin_tex2d1 != null && _number_tex2d != null) {
					// ピクセルを取ってきて
					Color32[] _out_tex = _skin_tex2d1.GetPixels32();
					
					// ピクセル情報をセット
					Color32[][] _tex = { _body_textures, _number_tex2d.GetPixels32() };
					for (int k = 0; k < _tex.Length; k++) {
						if (_tex[k] != null) {
							var _set_texture = _tex[k];
							var _y = TEX_POS_Y[k];
							var _x = TEX_POS_X[k];
							for (int j = _y; j < _y+TEX_LENGTH[k]; j++) {
								// 該当するボディテクスチャの線を全て書き込む

								for (int i = _x; i < _x + TEX_LENGTH[k]; i++) {
									// 該当するボディテクスチャの列を全て書き込む
						
									// 横、縦の増分値を求める
									var _dx = i - _x;
									var _dy = j - _y;
						
									// 増分値に対応するボディテクスチャのピクセル位置を求める
									var _index_body = TEX_LENGTH[k] * (TEX_LENGTH[k]-_dy-1) + _dx;
						
									// 増分値に対応する書き込み先アトラステクスチャのピクセル位置を求める
									var _index = 256 * (256-j-1) + i;

									// Transparent pixels are skipped so the skin shows through.
									// The number layer comes second and overwrites the uniform
									// where both are opaque.
									if(_set_texture[_index_body].a != 0) {
										// 書き込む
										_out_tex[_index] = _set_texture[_index_body];
									}
								}
							}
						}
					}
			
					// Each call makes a new texture. Apply uploads the pixels so the material
					// shows them.
					var _out_texture = new Texture2D(256, 256);
					_out_texture.SetPixels32(_out_tex);
					_out_texture.Apply();
					
					return _out_texture;
				}
			}
			
		    return null;
		}
		
		private Texture loadTexture(ref string name)
		{
            StringBuilder sb = new StringBuilder();
            sb.Append(PlayerAvatar.AvatarDefine.RESOURCE_TEXTURE_PATH);
            sb.Append(name);
            // The name is appended to the resource folder path. A missing asset, or one that isn't
            // a Texture, gives null, and the number layer is then skipped entirely.
            var texture = Resources.Load(sb.ToString()) as Texture;
 
            return texture;
		}
		
		public GameObject GetModel()
		{
			return m_model;
		}
		
		/// <summary>
		/// Replaces any current model with a clone of the given one. The clone keeps the source's
		/// materials because no texture step runs here.
		/// </summary>
		public void CopyModel(GameObject model)
		{
			// お掃除
			if (m_model != null) {
				Destroy(m_model);
				m_model = null;
			}
			
			// 生成したモデルを複製
			m_model = Instantiate<GameObject>(model);
			
			// The clone is parented the same way as in init, keeping its local transform.
			m_model.transform.SetParent(transform, false);
			
			
			// アニメーションをロード
			string _animatorbundle_name = AssetBundleData.GetScoutAssetFileName(AssetBundleData.SCOUT.ANIMATOR);
			// Same controller loading as init, so the clone animates like a freshly built model.
			if (!string.IsNullOrEmpty(_animatorbundle_name) && AssetBundleLoader.mInstance.IsExistFile(_animatorbundle_name) && 
				!string.IsNullOrEmpty(eAnimationName)) {
				
				// アニメーションのアセットバンドルをロード
				AssetBundle _assetbundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(_animatorbundle_name);
				if (_assetbundle != null) {
					// アニメーションコントローラーのアセットをロード
					var _controller = _assetbundle.LoadAsset(eAnimationName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
					
					if (_controller != null && eAnimator != null) {
						// アニメーターにアニメーションコントローラーをセット
						eAnimator.runtimeAnimatorController = _controller;
						
						// アニメーションバインド
						eAnimator.Rebind();
					}
		
					// ごみ
					_controller = null;
				}
		
				// GC
				_assetbundle = null;
			}
		}
	}
}
