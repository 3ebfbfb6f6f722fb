/*
 * Shows one rented helper footballer in a panel. UpdateParam reads m_Helper, keeps one GoalKeeper
 * or FieldPlayer component on this GameObject, fills the rarity, name, position and power texts
 * and the avatar info, then SetEffect rebuilds the position frame and switches between the empty
 * and filled layouts. ExchangeViewPlayer moves helpers between panels according to each panel's
 * category and reports the moves through RentalOff and RentalOn on the RentalPlayer shared via
 * SetRentalPlayer. UpdateParam reads that RentalPlayer whenever a helper is set, so
 * SetRentalPlayer has to be called first.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayerAvatar;
using Master = EnumMasterList;

namespace RentalPlayerSetting
{
	public class PlayerPanel : PlayerFacePanel
	{
		/// <summary>
		/// Static, so every panel shares one manager. SetEffect asks it for a frame prefab whenever
		/// the player's position category is 1 to 4.
		/// </summary>
		public static PanelEffectManage mEffectManage = null;

		public InnerPanelEnable ePanel;
		public GameObject eBase;
		public GameObject eFrame;
		public GameObject eFooter;
		public GameObject eParam;
		public RawImage eBaseRawImage;

		public Image eImageRarity;
		public Text eRarityText;
		public RawImage eImageSpeciality;
		public Text eNameText;
		public Text ePositionText;
		public Text eParamText;

		public Image eFriendFrame;
		public RawImage eFriendNum;
		public GameObject e_HelperTextFrame;
		public Text e_HelperText;

		[System.NonSerialized]
		public CupHelper m_Helper = null;
		[System.NonSerialized]
		public int m_Index = -1;
		[System.NonSerialized]
		public int m_ReserveIndex = -1;

		private RentalPlayer m_rental_player = null;
		/// <summary>
		/// Component added to this GameObject. UpdateParam destroys whichever of this and
		/// m_goal_keeper does not match the helper's position, so at most one of them exists at a
		/// time.
		/// </summary>
		private FieldPlayer m_field_player = null;
		private GoalKeeper m_goal_keeper = null;
		/// <summary>
		/// Chooses which body texture set the avatar gets from the body texture manager.
		/// </summary>
		private bool m_is_union = false;

		/// <summary>
		/// Background textures indexed by m_ReserveIndex, five entries, so valid indices are 0 to
		/// 4.
		/// </summary>
		private readonly string[] MEMBER = new string[]
		{
			"Scene/Friend/Sprite/member01",
			"Scene/Friend/Sprite/member02",
			"Scene/Friend/Sprite/member03",
			"Scene/Friend/Sprite/member04",
			"Scene/Friend/Sprite/member05",
		};

		/// <summary>
		/// Indexed by m_rental. Entry 0 is null because an m_rental of 0 hides the friend frame
		/// instead of loading a texture, and values 1 to 5 map to the number sprites.
		/// </summary>
		private readonly string[] FRIEND_NUM = new string[]
		{
			null,
			"Scene/Coaching/Sprite/CoachCheckNum_01",
			"Scene/Coaching/Sprite/CoachCheckNum_02",
			"Scene/Coaching/Sprite/CoachCheckNum_03",
			"Scene/Coaching/Sprite/CoachCheckNum_04",
			"Scene/Coaching/Sprite/CoachCheckNum_05",
		};

		/// <summary>
		/// A value above zero shows the friend-number frame or the helper text, depending on the
		/// window.
		/// </summary>
		private int m_rental = 0;

		public int mRental { get { return m_rental; } set { m_rental = value; } }


		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start ()
		{
			// パネル情報の更新
			UpdateParam();
		}
		
		/// <summary>
		/// 終了処理
		/// </summary>
		public override void finalize()
		{
			if (eRarityText != null)
			{
				eRarityText.text = string.Empty;
			}
			if (eImageSpeciality != null)
			{
				eImageSpeciality.texture = null;
			}
			if (eNameText != null)
			{
				eNameText.text = string.Empty;
			}
			if (ePositionText != null)
			{
				ePositionText.text = string.Empty;
			}
			if (eParamText != null)
			{
				eParamText.text = string.Empty;
			}
			
			if (eFriendNum != null)
				eFriendNum.texture = null;
			
			if (eBaseRawImage != null)
				eBaseRawImage.texture = null;
			
			if (m_rental_player != null)
			{
				m_rental_player = null;
			}
			if (m_field_player != null)
			{
				m_field_player = null;
			}
			
			if (m_goal_keeper != null)
			{
				m_goal_keeper = null;
			}
		}

		/// <summary>
		/// Only a Pc footballer contributes person data. The avatar is created with isGenerate
		/// false and placed under this panel's transform.
		/// </summary>
		PlayerAvatar.AvatarController CreateFieldPlayerAvatar(int index, OwnedFootballerData pData,
			UniformAvatarInfomation uData, Color32[] _bodyTextures)
		{
			PlayerAvatarInfomation info = null;
			info = new PlayerAvatarInfomation();

			if (pData.footballer_type == OwnedFootballerType.Pc)
			{
				PcFootballerData d = pData.pcData;
				info.person = d.GetPersonAvatarInfomation();
			}
			return CreateAvatarCommon(index, info.person, uData, _bodyTextures, transform, false);
		}

		/// <summary>
		/// Packs number, person and uniform into PlayerAvatarInfomation, wraps it with the body
		/// textures, and creates the controller. SetParent keeps the avatar's world position
		/// because worldPositionStays is left at its default.
		/// </summary>
		PlayerAvatar.AvatarController CreateAvatarCommon(int index, PersonAvatarInfomation person,
			UniformAvatarInfomation uData, Color32[] _bodyTextures, Transform parent, bool isGenerate = true)
		{
			PlayerAvatarInfomation info = null;
			info = new PlayerAvatarInfomation();

			info.number = index;
			info.person = person;
			info.uniform = uData;

			AvatarInfomation ia = null;
			ia = new AvatarInfomation();
			ia.SetInfomation(info, _bodyTextures);
			var avatar = AvatarController.Create(ia, isGenerate, true);
			avatar.transform.SetParent(parent);
			return avatar;
		}

		/// <summary>
		/// フィールド選手のパラメーターを取得
		/// </summary>
		/// <param name="player">Player.</param>
		void GetFieldPlayerParameter(FieldPlayer player, OwnedFootballerData data)
		{
			// Parameters are copied only when both the player and the data exist. Otherwise the
			// player keeps its previous values.
			if (player != null && data != null)
			{
				player.SetParameter(data);
			}
		}

		/// <summary>
		/// キーパーのパラメーターを取得
		/// </summary>
		/// <param name="player">Player.</param>
		void GetGoalKeeperParameter(GoalKeeper player, OwnedFootballerData data)
		{
			// Same rule as for field players: a null player or null data leaves things unchanged.
			if (player != null && data != null)
			{
				player.SetParameter(data);
			}
		}


		/// <summary>
		/// 有効無効切替
		/// </summary>
		public void SwitchEnable()
		{
		}

		/// <summary>
		/// 入れ替え (※他と違うので注意）
		/// </summary>
		public void ExchangeViewPlayer( PlayerPanel _panel )
		{
			// Three cases. Two panels of the same category swap their contents. A ScrollList panel
			// copies its helper into _panel. A Reserve panel takes _panel's helper. Each case ends
			// with the decide sound.
			if (_panel != null)
			{
				PlayerPanelBase.Category category = _panel.ePanelCategory;
				if (this.ePanelCategory == category)
				{
					//フェイス
					var tempFaceImg = _panel.eFaceImage.sprite;
					var tempFaceTexture = _panel.m_faceImage;
					var tempHelper = _panel.m_Helper;
					var tempSize = _panel.eFaceImage.gameObject.GetComponent<RectTransform>();
					var tempIndex = _panel.m_Index;

					var size = eFaceImage.gameObject.GetComponent<RectTransform>();
					
					// sizeDelta is a Vector2 value, so it is read before tempSize is overwritten.
					// That keeps the original size for the second half of the swap.
					var tempSizeDelta = tempSize.sizeDelta;

					_panel.eFaceImage.sprite = this.eFaceImage.sprite;
					if (this.eFaceImage != null)
					{
						this.eFaceImage.sprite = tempFaceImg;
					}
					_panel.m_faceImage = this.m_faceImage;
					this.m_faceImage = tempFaceTexture;
					_panel.m_Helper = this.m_Helper;
					this.m_Helper = tempHelper;
					tempSize.sizeDelta = size.sizeDelta;
					size.sizeDelta = tempSizeDelta;
					
					_panel.m_Index = this.m_Index;
					this.m_Index = tempIndex;
					
					// 画面情報を更新
					_panel.UpdateParam();
					this.UpdateParam();
					
					// 顔画像がないとき
					if(_panel.m_Helper != null &&_panel.m_faceImage == null)
					{
						_panel.mExchangeFace = false;
						_panel.ImageRefresh();
					}
					if(this.m_Helper != null && this.m_faceImage == null)
					{
						this.mExchangeFace = false;
						this.RequestFaceImage();
					}
					Sound.PlayDecideSE();
				}
				else if (this.ePanelCategory == PlayerPanelBase.Category.ScrollList)
				{
					// Drops a list entry onto the slot that already holds it, which works as a
					// toggle outside the helper window. For example, if both have index 3,
					// RentalOff(3, false) runs, the slot's index becomes 0 and its helper is
					// cleared.
					if (_panel.m_Helper != null && this.m_Helper != null && _panel.m_Index == this.m_Index && !m_rental_player.IsHelperWindow())
					{
						if (_panel.m_Helper != null && m_rental_player != null)
						{
							m_rental_player.RentalOff(_panel.m_Index, false);
							_panel.m_Index = 0;
						}

						_panel.m_Helper = null;
					}
					else
					{
						// Before the new helper is copied in, the slot's previous helper is rented
						// off.
						if (_panel.m_Helper != null && m_rental_player != null)
						{
							m_rental_player.RentalOff(_panel.m_Index, false);
							_panel.m_Index = 0;
						}

						_panel.eFaceImage.sprite = this.eFaceImage.sprite;
						_panel.m_faceImage = this.m_faceImage;
						_panel.m_Helper = this.m_Helper;
						// mExchangeFace is true only when the target has no pending request handle
						// (0) and already has a face texture to show.
						_panel.mExchangeFace = (_panel.m_requestHandle == 0) && _panel.m_faceImage != null;
						_panel.CopyFaceImage (this);
						_panel.SetPlayer(m_player, Category.Invalid, true);

						if (m_rental_player != null)
						{
							// RentalOn receives the list index and the slot's reserve index. The
							// slot then adopts the list index, so a later RentalOff on it releases
							// the same entry.
							m_rental_player.RentalOn(this.m_Index, _panel.m_ReserveIndex);
							_panel.m_Index = m_Index;
						}
					}
					Sound.PlayDecideSE();
				}
				else if (this.ePanelCategory == PlayerPanelBase.Category.Reserve)
				{
					// Mirrors the ScrollList case with the roles reversed: this Reserve panel is
					// the slot that receives _panel's helper, or drops it when both hold the same
					// index.
					if (_panel.m_Helper != null && this.m_Helper != null && _panel.m_Index == this.m_Index && !m_rental_player.IsHelperWindow())
					{
						if (this.m_Helper != null && m_rental_player != null)
						{
							m_rental_player.RentalOff(this.m_Index, false);
							this.m_Index = 0;
						}

						this.m_Helper = null;
					}
					else
					{
						if (this.m_Helper != null && m_rental_player != null)
						{
							m_rental_player.RentalOff(this.m_Index, false);
							this.m_Index = 0;
						}
					
						if (this.eFaceImage != null)
						{
							this.eFaceImage.sprite = _panel.eFaceImage.sprite;
						}
						this.m_faceImage = _panel.m_faceImage;
						this.m_Helper = _panel.m_Helper;
						this.mExchangeFace = (this.m_requestHandle == 0) && this.m_faceImage != null;
						this.CopyFaceImage (_panel);
						this.SetPlayer(_panel.m_player, Category.Invalid, true);

						if (m_rental_player != null)
						{
							m_rental_player.RentalOn(_panel.m_Index, this.m_ReserveIndex);
							this.m_Index = _panel.m_Index;
						}
					}
					Sound.PlayDecideSE();
				}
			}
		}

		/// <summary>
		/// 選手情報の更新
		/// </summary>
		public void UpdateParam()
		{
			// Rebuilds the whole panel from m_Helper. The goalkeeper and field branches differ
			// only in the uniform source, the component type, the Positioning call, the total
			// field read and the body texture.
			var user = GameStateManager.mUserData.mValue;
			if( m_Helper != null )
			{
				// キーパー
				if( m_Helper.user_footballer.commonData.position_id == Master.Position.GoalKeeper )
				{
					UniformAvatarInfomation u = user.keeper_uniform;
					// Equipped uniform item ids, when present, override the ids on u before u goes
					// to the avatar.
					if (user.keeper_uniform_items != null)
					{
						u.shirt_id = user.keeper_uniform_items.shirt_item_id;
						u.pants_id = user.keeper_uniform_items.pants_item_id; 
						u.socks_id = user.keeper_uniform_items.socks_item_id; 
						u.shoes_id = user.keeper_uniform_items.shoes_item_id; 
						u.gloves_id = user.keeper_uniform_items.gloves_item_id;
					}
					
					//キーパー
					if (m_goal_keeper == null)
						m_goal_keeper = gameObject.AddComponent<GoalKeeper>();
					GetGoalKeeperParameter( m_goal_keeper, m_Helper.user_footballer );
					
					m_goal_keeper.mPositionID = 17;
					m_goal_keeper.m_OwnedFootballerID = m_Helper.user_footballer.id;
					m_goal_keeper.mHisTeam = null;
					m_goal_keeper.mFootballerType = m_Helper.user_footballer.footballer_type;
					m_goal_keeper.mHelperData = m_Helper;
					m_goal_keeper.ShowOrHide( false );
					
					//フィールド選手削除
					if (m_field_player != null)
					{
						Destroy (m_field_player);
						m_field_player = null;
					}
					
					//レアリティ
					if (eImageRarity != null)
					{
						eImageRarity.gameObject.SetActive(true);
					}
					if (eRarityText != null)
					{
						eRarityText.text = StringFormatter.Format(TextDataManager.Change("MSG_COMMON_T_REALITY"), m_goal_keeper.mRarityCount.ToString());
					}

					//選手特性
					if (eImageSpeciality != null)
					{
						eImageSpeciality.gameObject.SetActive( GameCommonManager.SetRarityShortImage( eImageSpeciality.gameObject, m_goal_keeper.mRarityType ) );
					}
					// 選手名
					if (eNameText != null)
					{
						// プレイヤー情報で名前が特殊
						if (m_Helper.user_footballer.other_user_footballer_name != null && m_Helper.other_user == null ||
								(m_Helper.user_footballer.other_user_footballer_name != null && m_Helper.other_user != null && 
								  (
								  	m_Helper.other_user.user_id == GameStateManager.mUserData.mValue.user_id ||
								  	(m_Helper.other_user.user_id != GameStateManager.mUserData.mValue.user_id && 
										m_Helper.other_user.language_id == GameStateManager.mUserData.mValue.language_id)
							   )))
						{
							eNameText.text = StringFormatter.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), m_Helper.user_footballer.other_user_footballer_name, m_goal_keeper.mPlayingYear);
						}
						else
						{
							eNameText.text = StringFormatter.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), m_goal_keeper.mName, m_goal_keeper.mPlayingYear);
						}
					}

					// ポジション
					if (ePositionText != null)
					{
						ePositionText.text = Player.GetPositionName(m_goal_keeper.mPositionCategory);
						// POSITION_COLOR is indexed directly by mPositionCategory, the same value
						// GetPositionName receives.
						ePositionText.color = Player.POSITION_COLOR[m_goal_keeper.mPositionCategory];
					}

					// パラメータ合計
					if (eParamText != null)
					{
						eParamText.text = StringFormatter.Format(TextDataManager.Change("MSG_HELPER_T_PLAYERPOWER"), m_goal_keeper.Total.ToString());
					}
					// m_player is the component on this panel's own GameObject, so the tag and the
					// AvatarController below belong to the panel itself.
					m_player = m_goal_keeper;
					m_player.gameObject.tag = "Goal Keeper";

					// モデル
					var avatar = m_player.gameObject.GetComponent<AvatarController>();
					if(avatar == null) {
						avatar = m_player.gameObject.AddComponent<AvatarController>();
					}

					// The avatar number is fixed at 1. Only the avatar info is assigned here;
					// nothing is generated in this method.
					PlayerAvatarInfomation info = new PlayerAvatarInfomation();
					info.number = 1;
					info.person = m_Helper.user_footballer.pcData.GetPersonAvatarInfomation();
					info.uniform = u;
					AvatarInfomation ia = new AvatarInfomation();
					ia.SetInfomation(info, GameStateManager.mBodyTextureManager.GetGoalKeeperBodyTexture(m_is_union));
					avatar.mInfomation = ia;
				}
				// キーパー以外
				else
				{
					// Same override rule as for the keeper uniform, using the field uniform and
					// its items.
					UniformAvatarInfomation u = user.field_uniform;
					if (user.field_uniform_items != null)
					{
						u.shirt_id = user.field_uniform_items.shirt_item_id; 
						u.pants_id = user.field_uniform_items.pants_item_id; 
						u.socks_id = user.field_uniform_items.socks_item_id; 
						u.shoes_id = user.field_uniform_items.shoes_item_id; 
						u.gloves_id = user.field_uniform_items.gloves_item_id;
					}
					
					//フィールド選手
					if (m_field_player == null)
						m_field_player = gameObject.AddComponent<FieldPlayer>();
					GetFieldPlayerParameter( m_field_player, m_Helper.user_footballer );
					
					m_field_player.mPositionID = 17;
					m_field_player.m_OwnedFootballerID = m_Helper.user_footballer.id;
					m_field_player.mHisTeam = null;
					m_field_player.mFootballerType = m_Helper.user_footballer.footballer_type;
					m_field_player.mHelperData = m_Helper;
					m_field_player.ShowOrHide( false );
					
					//キーパー削除
					if (m_goal_keeper != null)
					{
						// Destroys the keeper component so that only the field component stays
						// paired with a non-keeper helper.
						Destroy (m_goal_keeper);
						m_goal_keeper = null;
					}
					
					//フィールド選手ポジション更新
					m_field_player.Positioning(10);
					
					if (eImageRarity != null)
					{
						eImageRarity.gameObject.SetActive(true);
					}
					if (eRarityText != null)
					{
						eRarityText.text = StringFormatter.Format(TextDataManager.Change("MSG_COMMON_T_REALITY"), m_field_player.mRarityCount.ToString());
					}

					//選手特性
					if (eImageSpeciality != null)
					{
						eImageSpeciality.gameObject.SetActive( GameCommonManager.SetRarityShortImage( eImageSpeciality.gameObject, m_field_player.mRarityType ) );
					}
					
					// 選手名
					if (eNameText != null)
					{
						// プレイヤー情報で名前が特殊
						if (m_Helper.user_footballer.other_user_footballer_name != null && m_Helper.other_user == null ||
							(m_Helper.user_footballer.other_user_footballer_name != null && m_Helper.other_user != null && 
								(
									m_Helper.other_user.user_id == GameStateManager.mUserData.mValue.user_id ||
									(m_Helper.other_user.user_id != GameStateManager.mUserData.mValue.user_id && 
										m_Helper.other_user.language_id == GameStateManager.mUserData.mValue.language_id)
								)))
						{
							eNameText.text = StringFormatter.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), m_Helper.user_footballer.other_user_footballer_name, m_field_player.mPlayingYear);
						}
						else
						{
							eNameText.text = StringFormatter.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), m_field_player.mName, m_field_player.mPlayingYear);
						}
					}
					
					// ポジション
					if (ePositionText != null)
					{
						ePositionText.text = Player.GetPositionName(m_field_player.mPositionCategory);
						ePositionText.color = Player.POSITION_COLOR[m_field_player.mPositionCategory];
					}

					// パラメータ合計
					if (eParamText != null)
					{
						// Field players expose their total through mTotal, while goalkeepers use
						// Total.
						eParamText.text = StringFormatter.Format(TextDataManager.Change("MSG_HELPER_T_PLAYERPOWER"), m_field_player.mTotal.ToString());
					}
					m_player = m_field_player;
					m_player.gameObject.tag = "Field Player";
					
					// モデル
					var avatar = m_player.gameObject.GetComponent<AvatarController>();
					if(avatar == null) {
						avatar = m_player.gameObject.AddComponent<AvatarController>();
					}
					
					PlayerAvatarInfomation info = new PlayerAvatarInfomation();
					info.number = 1;
					info.person = m_Helper.user_footballer.pcData.GetPersonAvatarInfomation();
					info.uniform = u;
					AvatarInfomation ia = new AvatarInfomation();
					ia.SetInfomation(info, GameStateManager.mBodyTextureManager.GetFeildPlayerBodyTexture(m_is_union));
					avatar.mInfomation = ia;
				}
				
				// Inside the helper window the panel shows a fixed helper-setting text. Elsewhere
				// it shows the friend-number sprite chosen by m_rental.
				if (m_rental_player.IsHelperWindow())
				{
					if (m_rental > 0)
					{
						if (e_HelperTextFrame != null)
						{
							e_HelperTextFrame.SetActive(true);
						}
						if (e_HelperText != null)
						{
							e_HelperText.text = TextDataManager.Change("MSG_HELPER_T_HELPERSETTING");
						}
					}
					else
					{
						if (e_HelperTextFrame != null)
						{
							e_HelperTextFrame.SetActive(false);
						}
					}
				}
				else
				{
					if (m_rental > 0)
					{
						if (eFriendNum != null)
						{
							// m_rental picks the sprite, for example 2 loads CoachCheckNum_02. If
							// the load fails, the previous texture stays in place.
							var tex = Resources.Load<Texture>( FRIEND_NUM[m_rental] );
							if ( tex != null )
								eFriendNum.texture = tex;
						}
						
						if (eFriendFrame != null)
						{
							eFriendFrame.gameObject.SetActive(true);
						}
					}
					else
					{
						if (eFriendFrame != null)
						{
							eFriendFrame.gameObject.SetActive(false);
						}
					}
				}
			}
			// ヘルパー登録なし
			else
			{
				// clearPanel already calls ResetImage and sets m_player to null, so SetEffect
				// below switches to the empty layout.
				clearPanel();
				ResetImage();
			}

			// Runs after m_player is settled, because the frame and the layout visibility depend
			// on it.
			SetEffect();

			//パネル表示
			if( ePanel != null )
			{
				// The panel is shown whether or not a helper is set.
				ePanel.gameObject.SetActive( true );
			}
		}

		/// <summary>
		/// 貸し出し情報の受け渡し
		/// </summary>
		/// <param name="rental">選手を取得するロジックがあるもの</param>
		/// <param name="is_union">true球団情報、false自身</param>
		public void SetRentalPlayer(RentalPlayer rental, bool is_union = false)
		{
			// Stores the rental logic and the union flag. They are read the next time UpdateParam
			// or ExchangeViewPlayer runs.
			m_rental_player = rental;
			m_is_union = is_union;
		}
		
		/// <summary>
		/// 選手情報のリセット
		/// </summary>
		public void ResetHelper()
		{
			// Clears the helper and the texts without calling RentalOff or SetEffect. The layout
			// switches at the next UpdateParam.
			m_Helper = null;
			clearPanel();
		}

		/// <summary>
		/// effectprefabセット
		/// </summary>
		private void SetEffect()
		{
			// For categories 1 to 4, destroys the current frame and replaces it with the manager's
			// prefab under the same parent. This happens on every call. Any other category leaves
			// the existing frame as it is.
			if(eFrameImage != null && m_player != null)
			{
				int category = m_player.mPositionCategory;
				if(category > 0 && category < 5)
				{
					//もともとのeFrameImageの親をとる
					var temp = eFrameImage.gameObject.transform.parent;
					//一回消す
					if (eFrameImage != null)
					{
						Destroy (eFrameImage.gameObject);
						eFrameImage = null;
					}
					//該当プレハブ取る
					var effect = mEffectManage.GetPositionFrame( category );
					if(effect)
					{
						//プレハブ元
						GameObject obj = GameObject.Instantiate(effect, temp.position, temp.localRotation);
						Image effectimage = obj.GetComponent<Image>();
						//もしなかったら見せない用意しない
						if(effectimage == null)
						{
							Destroy( obj );
							eFrameImage.gameObject.SetActive(false);
							
						}
						else
						{
							RectTransform pos = obj.GetComponent<RectTransform>();
							
							// worldPositionStays is false, so the UI element keeps its
							// prefab-local layout under the parent and is then centred.
							pos.SetParent( temp, false ); //ui対応用
							pos.localPosition = Vector3.zero;

							eFrameImage = effectimage;
							eFrameImage.gameObject.SetActive(true);
						}
					}
				}
			}
			// 背景のみの状態（選手未所持）
			else if(eFrameImage != null)
			{
				eFrameImage.gameObject.SetActive(false);
			}
			// eBase shows only for an empty panel, while frame, footer and parameters show only
			// when a player exists.
			if (eBase != null)
			{
				eBase.gameObject.SetActive( m_player == null );
			}
			if (eFrame != null)
			{
				eFrame.gameObject.SetActive( m_player != null );
			}
			if (eFooter != null)
			{
				eFooter.gameObject.SetActive( m_player != null );
			}
			if (eParam != null)
			{
				eParam.gameObject.SetActive( m_player != null );
			}

			if (eBaseRawImage != null)
			{
				// The background is hidden first on every call. It reappears only when
				// m_ReserveIndex selects a MEMBER texture that loads.
				eBaseRawImage.texture = null;
				eBaseRawImage.gameObject.SetActive(false);
				if (m_ReserveIndex >= 0 && m_ReserveIndex < MEMBER.Length && !string.IsNullOrEmpty(MEMBER[m_ReserveIndex]))
				{
					var tex = Resources.Load<Texture>( MEMBER[m_ReserveIndex] );
					if ( tex != null )
					{
						eBaseRawImage.texture = tex;
						eBaseRawImage.gameObject.SetActive(true);
					}
				}
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		void clearPanel()
		{
			if (eImageRarity != null)
			{
				eImageRarity.gameObject.SetActive(false);
			}
			if (eRarityText != null)
			{
				eRarityText.text = string.Empty;
			}
			if (eImageSpeciality != null)
			{
				eImageSpeciality.gameObject.SetActive(false);
			}
			if (eNameText != null)
			{
				eNameText.text = string.Empty;
			}
			if (ePositionText != null)
			{
				ePositionText.text = string.Empty;
			}
			if (eParamText != null)
			{
				eParamText.text = string.Empty;
			}
			if (eFriendFrame != null)
			{
				eFriendFrame.gameObject.SetActive(false);
			}
			
			m_player = null;
			
			ResetImage();
		}

		/// <summary>
		/// Repeats UpdateParam's friend-number logic, so a change to mRental can be shown without
		/// rebuilding the whole panel.
		/// </summary>
		public void UpdateRental()
		{
			if (m_rental > 0)
			{
				if (eFriendNum != null)
				{
					var tex = Resources.Load<Texture>( FRIEND_NUM[m_rental] );
					if ( tex != null )
						eFriendNum.texture = tex;
				}

				if (eFriendFrame != null)
				{
					eFriendFrame.gameObject.SetActive(true);
				}
			}
			else
			{
				if (eFriendFrame != null)
				{
					eFriendFrame.gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Counterpart for the helper window, showing caller-supplied text when m_rental is above
		/// zero.
		/// </summary>
		public void UpdateRental(string text)
		{
			if (m_rental > 0)
			{
				if (e_HelperText != null)
				{
					e_HelperText.text = text;
				}

				if (e_HelperTextFrame != null)
				{
					e_HelperTextFrame.SetActive(true);
				}
			}
			else
			{
				if (e_HelperTextFrame != null)
				{
					e_HelperTextFrame.SetActive(false);
				}
			}
		}

		/// <summary>
		/// 選手情報取得
		/// </summary>
		/// <returns>選手情報</returns>
		public Player GetPlayer()
		{
			// Returns the component that matches the helper's position, after refreshing its
			// parameters. It returns null when that component has not been built yet, for example
			// before UpdateParam runs for a new helper.
			if (m_Helper.user_footballer.commonData.position_id == Master.Position.GoalKeeper && m_goal_keeper != null)
			{
				GetGoalKeeperParameter( m_goal_keeper, m_Helper.user_footballer );
				return m_goal_keeper;
			}
			else if (m_Helper.user_footballer.commonData.position_id != Master.Position.GoalKeeper && m_field_player != null)
			{
				GetFieldPlayerParameter( m_field_player, m_Helper.user_footballer );
				return m_field_player;
			}
			return null;
		}

		/// <summary>
		/// 画像だけ取り直す
		/// </summary>
		public void ImageRefresh()
		{
			// Requests only the face image again. The texts and the player component are left as
			// they are.
			RequestFaceImage();
		}
	
	}
}
