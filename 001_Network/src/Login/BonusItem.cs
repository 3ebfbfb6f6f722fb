/*
 * Builds one reward cell for a login bonus award: Init reads the award's target type and shows
 * either a footballer portrait or an item icon, with the award count beside it. A footballer
 * portrait is made by building a temporary 3D avatar in the player's own field or keeper uniform.
 * A render request turns that avatar into a texture, and the callback shows the texture and
 * destroys the avatar. When Init asks for animation without the immediate flag, the animator stays
 * hidden. Update then counts eDelayTime down and applies the stored visibility and animation flags
 * once the countdown ends.
 */
using UnityEngine;

namespace Login
{
	//==============================================================================
	/** 
	 * ボーナスアイテム
	 **/
	public class BonusItem : MonoBehaviour
	{
		/// <summary>
		/// The player base and item base frames are switched against each other, so that for a
		/// recognised award type only one of the two frames is active.
		/// </summary>
		public UnityEngine.UI.Image		eImagePlayerBase;
		public UnityEngine.UI.RawImage		eImagePlayer;
		public UnityEngine.UI.Image		eImageItemBase;
		public UnityEngine.UI.RawImage		eImageItem;
		public Animator	eAnimator;
		/// <summary>
		/// Seconds between Init and the animator reveal, used only when Init is called with anime
		/// true and immediate false.
		/// </summary>
		public float		eDelayTime   = 1.0f;
		public UnityEngine.UI.Text			e_ItemNumText;

		/// <summary>
		/// Countdown left before the animator reveal; zero or below means no reveal is pending.
		/// </summary>
		float				m_delta_time = 0.0f;
		float				m_delay_time = 0.0f;
		/// <summary>
		/// The animation and visibility flags from Init, held here so Update can apply them when
		/// the delay runs out.
		/// </summary>
		bool				m_anime		 = false;
		bool				m_visible	 = true;
		bool				m_immediate	 = false;

		//アバター
		private PlayerAvatar.AvatarController m_avatar = null;

		/**
		 * @brief Awake.
		 **/
		void Awake()
		{
			// Keeps the portrait hidden until a rendered texture is assigned; Update enables it
			// again once one exists.
			if(null != eImagePlayer)
			{
				eImagePlayer.enabled = false;
			}
		}

		private void OnApplicationQuit()
		{
			Destroy(this);
		}

		/**
		 * @brief Update.
		 **/
		void Update()
		{
			m_delta_time = Time.deltaTime;

			// Example: with eDelayTime 1.0 and frames of about 0.0167 seconds, the reveal happens
			// after roughly 60 frames, and the value is then clamped to 0 so it runs once.
			if( m_delay_time > 0.0f )
			{
				m_delay_time -= m_delta_time;

				if( m_delay_time <= 0.0f )
				{
					eAnimator.gameObject.SetActive(m_visible);
					eAnimator.enabled = m_anime;
					m_delay_time = 0.0f;
				}
			}
			// Re-evaluated every frame so the portrait turns on when the asynchronous render
			// callback supplies a texture, and turns off again after Clear removes it.
			if(null != eImagePlayer)
			{
				if(null != eImagePlayer.texture)
				{
					eImagePlayer.enabled = true;
				}
				else
				{
					eImagePlayer.enabled = false;
				}
			}
		}
		
		/**
		 * @brief 初期化.
		 **/
		public void Init(LoginItem award, bool visible = true, bool anime = false, bool immediate = false )
		{
			m_visible    = visible;
			m_anime      = anime;
			m_immediate	 = immediate;

			//位置調整
			RectTransform self_transform = gameObject.GetComponent<RectTransform>();
			// ComebackBonus parents the instance before calling Init, so this resets z and scale
			// that reparenting may have changed while keeping x and y.
			if(null != self_transform)
			{
				self_transform.localPosition = new Vector3(
					self_transform.localPosition.x,
					self_transform.localPosition.y, 0);
				self_transform.localScale = Vector3.one;
			}

			if (null != award)
			{
				// Shows the award's cnt in the count label; this runs for every award type,
				// including ones the branches below do not match.
				GameCommonManager.SetItemNumText(e_ItemNumText.gameObject, award.cnt);

				// Each target type is compared with a game constant; a type that matches none of
				// the three leaves both frames as they were.
				if (award.target_type == GameConstantDataManager.Get("TARGET_TYPE_PC_FOOTBALLER").intValue)
				{
					OwnedFootballerData player_data = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, award.target_value);
					if (player_data != null)
					{
						//プレイヤー用アイコンを有効化
						if(null != eImagePlayerBase)
						{
							eImagePlayerBase.gameObject.SetActive(true);
						}
						//アイテム用アイコンを無効化
						if(null != eImageItemBase)
						{
							eImageItemBase.gameObject.SetActive(false);
						}

						// Prepares the footballer data as a team member before its avatar
						// information is read in createTexture.
						player_data.SetupMyTeam(1);
						createTexture(player_data);
						player_data = null;
					}
				}
				else if (award.target_type == GameConstantDataManager.Get("TARGET_TYPE_ITEM").intValue)
				{
					ItemData item_master = ItemDataManager.Get(award.target_value);
					if (item_master != null)
					{
						//プレイヤー用アイコンを無効化
						if(null != eImagePlayerBase)
						{
							eImagePlayerBase.gameObject.SetActive(false);
						}
						//アイテム用アイコンを有効化
						if(null != eImageItemBase)
						{
							eImageItemBase.gameObject.SetActive(true);
						}
						
						//アイテム画像セット
						if(null != eImageItem)
						{
							eImageItem.texture = item_master.LoadIcon();
							eImageItem.enabled = (null != eImageItem.texture);
						}
						
						item_master = null;
					}
				}
				else if (award.target_type == GameConstantDataManager.Get("TARGET_TYPE_MAX_FOOTBALLER").intValue)
				{
					// A max-footballer award stores a master id; its pc_footballer_id supplies the
					// base footballer, and SetupMaxFootballer then applies the max data.
					MaxFootballerData max_footballer = MaxFootballerDataManager.Get(award.target_value);
					if(max_footballer != null)
					{
						OwnedFootballerData player_data = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, max_footballer.pc_footballer_id);
						if (player_data != null)
						{
							//プレイヤー用アイコンを有効化
							if(null != eImagePlayerBase)
							{
								eImagePlayerBase.gameObject.SetActive(true);
							}
							//アイテム用アイコンを無効化
							if(null != eImageItemBase)
							{
								eImageItemBase.gameObject.SetActive(false);
							}

							player_data.SetupMaxFootballer(max_footballer);
							createTexture(player_data);
							player_data = null;
						}
						max_footballer = null;
					}
				}
			}


			if(null != eAnimator)
			{
				// The animator is applied at once when immediate is requested or no animation is
				// wanted. Otherwise it is hidden and Update reveals it after eDelayTime.
				if(true == m_immediate || false == m_anime)
				{
					eAnimator.gameObject.SetActive(m_visible);
					eAnimator.enabled = m_anime;
					m_delay_time = 0.0f;
				}
				else
				{
					eAnimator.gameObject.SetActive(false);
					m_delay_time = eDelayTime;
				}
			}
		}

		public void Clear()
		{
			//テクスチャ削除
			if(null != eImagePlayer)
			{
				// Drops the texture references only; the GameObject is left for the owner to
				// destroy.
				eImagePlayer.texture = null;
			}
			if(null != eImageItem)
			{
				eImageItem.texture = null;
			}
		}

		/// <summary>
		/// アバターのテクスチャ作成
		/// </summary>
		private void createTexture(OwnedFootballerData playerData)
		{
			if (playerData == null)
			{
				return;
			}

			// アバター作成
			PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();
			avatarInfo.SetInfomation(playerData.commonData.GetPersonAvatarInfomation());

			UniformAvatarInfomation uniformAvatarInfo = new UniformAvatarInfomation();

			// The uniform comes from the user's field kit for FW, MF and DF and from the keeper
			// kit for GK, with shirt numbers 10 and 1. Other positions keep only the person
			// information set above.
			switch (playerData.commonData.position_id)
			{
				case (A.FootballerPosition)PositionId.FW:
				case (A.FootballerPosition)PositionId.MF:
				case (A.FootballerPosition)PositionId.DF:
					uniformAvatarInfo.shirt_id = GameStateManager.mUserData.mValue.field_uniform_items.shirt_item_id;
					uniformAvatarInfo.pants_id = GameStateManager.mUserData.mValue.field_uniform_items.pants_item_id;
					uniformAvatarInfo.socks_id = GameStateManager.mUserData.mValue.field_uniform_items.socks_item_id;
					uniformAvatarInfo.shoes_id = GameStateManager.mUserData.mValue.field_uniform_items.shoes_item_id;
					uniformAvatarInfo.gloves_id = GameStateManager.mUserData.mValue.field_uniform_items.gloves_item_id;
					avatarInfo.SetInfomation(uniformAvatarInfo, GameStateManager.mBodyTextureManager.GetFeildPlayerBodyTexture(false));
					avatarInfo.uniformNumber = 10;
					break;
				case (A.FootballerPosition)PositionId.GK:
					uniformAvatarInfo.shirt_id = GameStateManager.mUserData.mValue.keeper_uniform_items.shirt_item_id;
					uniformAvatarInfo.pants_id = GameStateManager.mUserData.mValue.keeper_uniform_items.pants_item_id;
					uniformAvatarInfo.socks_id = GameStateManager.mUserData.mValue.keeper_uniform_items.socks_item_id;
					uniformAvatarInfo.shoes_id = GameStateManager.mUserData.mValue.keeper_uniform_items.shoes_item_id;
					uniformAvatarInfo.gloves_id = GameStateManager.mUserData.mValue.keeper_uniform_items.gloves_item_id;
					avatarInfo.SetInfomation(uniformAvatarInfo, GameStateManager.mBodyTextureManager.GetGoalKeeperBodyTexture(false));
					avatarInfo.uniformNumber = 1;
					break;
			}

			// アバター作成
			m_avatar = PlayerAvatar.AvatarController.Create(avatarInfo, true, false);
			m_avatar.transform.SetParent(this.transform, false);
			m_avatar.PlayAnimation(PlayerAvatar.AnimationId.F_Halfspeed, PlayMode.StopSameLayer);
			m_avatar.gameObject.name = playerData.commonData.name;
			m_avatar.SetVisible(false);

			Transform transform = m_avatar.GetComponent<Transform>();
			// Moved 1000 units below this cell and hidden, so the avatar is used only as a render
			// source and is not drawn in the window.
			transform.localPosition = new Vector3(0f, -1000f, 0f);

			// 作成したアバターのテクスチャ取得
			RenderPlayer.RenderSetting setting = new RenderPlayer.RenderSetting();
			setting.mMotion = "StatusStandA";
			setting.mMotionNormalizedTime = 0f;
			setting.mCameraType = RenderPlayer.CameraType.ICON;
			setting.mSize = RenderPlayer.ResolutionSize.SIZE_128;

			// Rendering is asynchronous at the lowest priority. setFaceImage receives a 128-size
			// icon taken from the StatusStandA pose at its first frame.
			RenderPlayer.mInstance.RenderRequest(m_avatar, setting, setFaceImage, false, RenderPlayer.Priority.LAST);
			eImagePlayer.enabled = false;
		}

		/// <summary>
		/// 描画透過対策用にアバターを消す処理を呼び出す
		/// </summary>
		private void setFaceImage(Texture2D _texture)
		{
			if (null != eImagePlayer)
			{
				eImagePlayer.texture = _texture;
				eImagePlayer.enabled = (null != eImagePlayer.texture);
			}
			// Activates this cell, then cleans and destroys the temporary avatar, because the icon
			// texture is all that is kept.
			gameObject.SetActive(true);
            if (null != m_avatar)
            {
                m_avatar.CleanAvatar(PlayerAvatar.AvatarController.AccessFlag.Normal);
                Destroy(m_avatar.gameObject);
                m_avatar = null;
            }
        }
	}
}  // namespace Login
