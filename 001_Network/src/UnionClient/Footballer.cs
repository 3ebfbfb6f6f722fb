/*
 * Builds and rebuilds one PC footballer's avatar under this object. Init looks up the footballer's
 * common data by the stored id, works out the uniform (from arguments or from the current user
 * data), bakes it with guild item overrides into one texture atlas, and creates the avatar, or a
 * dummy when none is made. It then fills a FieldPlayer or GoalKeeper component on that avatar.
 * Both Init overloads end in setPlayerCommon, which generates the avatar if needed, resets its
 * local transform and rebinds the animators. UpdateUniform repaints only the uniform of the
 * existing avatar, so it needs an earlier Init; Clear releases the avatar and the animator
 * controller.
 */
using UnityEngine;
using PlayerAvatar;


namespace UnionClient {
	/// <summary>
	/// RequireComponent makes Unity add an Animator to this object, which UpdateUniform and
	/// setPlayerCommon fetch and Rebind without a null check.
	/// </summary>
	[RequireComponent(typeof(Animator))]
	public class Footballer : MonoBehaviour {

		/// <summary>
		/// Name of a RuntimeAnimatorController asset inside the bundle named by eAssetName; when
		/// empty, setPlayerCommon leaves eAnimator's controller as it is.
		/// </summary>
		public string eAnimationName;

		/// <summary>
		/// Receives the controller loaded in setPlayerCommon; Clear sets its controller back to
		/// null.
		/// </summary>
		public Animator 	eAnimator;
		public string 		eAssetName;

		private bool m_is_field_player = true;
		/// <summary>
		/// Starts at 0 and keeps its value when Init is called with index -1; every build and
		/// UpdateUniform look the footballer up by it.
		/// </summary>
		private int m_footballer_id;				// 選手ID

		/// <summary>
		/// Child avatar owned by this component; each Init destroys the previous one before
		/// building, and Clear destroys it.
		/// </summary>
		private AvatarController m_avatar;				// ユーザのアバター

		/// <summary>
		/// The FieldPlayer or GoalKeeper component on m_avatar, matching the role of the last Init.
		/// </summary>
		private Player m_player;

		/// <summary>
		/// Atlas from LoadGuildUniformTextureCommon; UpdateUniform keeps the old atlas when no user
		/// data is loaded.
		/// </summary>
		private Color32[]		m_bodyTextures;
		
		// 背番号を設定するポジション用テーブル。
		static private readonly int[]	cNumberTable = new int[]{
			0,	// ゴールキーパー
			11,	// ディフェンス
			7,	// ミッドフィールダー
			2,	// フォワード
			1,	// その他
		};

		//--------------------------------------------------------
		/// <summary>
		/// 選手の初期化（&リソース読み込み）
		/// </summary>
		public void Init(UniformAvatarInfomation field_uniform = null, UniformAvatarInfomation keeper_uniform = null, int index = -1, int edit_number = -1, bool is_field_player = true, FieldGuildUniformItems field_guild_uniform = null, KeeperGuildUniformItems keeper_guild_uniform = null) {
			m_is_field_player = is_field_player;

			if (index != -1) {
				m_footballer_id = index;
			}

			// 既にロードしたものは捨てる
			if (m_avatar != null) {
				Object.Destroy(m_avatar.gameObject);
				m_avatar = null;
			}

			m_player			= null;
			m_bodyTextures		= null;


			// A PC footballer record is built from the id and set up for team 1; its commonData
			// supplies the number lookup, the name and the player parameters.
			OwnedFootballerData fData = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, m_footballer_id);

			fData.SetupMyTeam(1);

			UniformAvatarInfomation uData = new UniformAvatarInfomation();
			// Only the uniform for the chosen role is copied and the other argument is ignored; a
			// null argument leaves uData as newly constructed.
			if (m_is_field_player) {
				if (field_uniform != null) {
					uData.CopyFrom(field_uniform);
				}
			} else {
				if (keeper_uniform != null) {
					uData.CopyFrom(keeper_uniform);
				}
			}

			// Textures are loaded before the avatar is made because this call also rewrites
			// uData's shirt, pants and socks ids and colours to guild items, and the avatar is
			// then built from the rewritten uData.
			m_bodyTextures = LoadGuildUniformTextureCommon(uData, m_is_field_player, field_guild_uniform, keeper_guild_uniform);

			// アバター作成
			if (fData != null) {
				// Default shirt number by position: position_id 1 gives 11, and edit_number 9
				// would replace it with 9. position_id must be 0 to 4 to index the table.
				int	number = cNumberTable[ (int)fData.commonData.position_id ];
				if (edit_number != -1) {
					number = edit_number;
				}

				// isGenerate is false here; setPlayerCommon calls Generate later when the avatar
				// reports IsClean.
				m_avatar = createFieldPlayerAvatar( number, fData.commonData, uData, m_bodyTextures );
				m_avatar.name = fData.commonData.name;
			}
		
			// ここまでの処理でアバターが作られなかった場合は、ダミーアバターでも表示する
			if (m_avatar == null) {
				// Fallback when creation returned null, built from the same uniform and atlas.
				m_avatar  = createDummyPlayer(uData, m_bodyTextures);
				m_avatar.name = "DummyPlayer";
			}

			if (!m_is_field_player) {
				m_avatar.gameObject.tag = "Goal Keeper";
				
				// GetComponent comes first and AddComponent only runs if it is missing, so a
				// single GoalKeeper is used.
				GoalKeeper player = m_avatar.gameObject.GetComponent<GoalKeeper>();
				if (player == null) {
					player = m_avatar.gameObject.AddComponent<GoalKeeper>();
				}
				setGoalKeeperParameter(player, fData.commonData);

				m_player = player;
				
			} else {
				m_avatar.gameObject.tag = "Field Player";
				
				FieldPlayer player = m_avatar.gameObject.GetComponent<FieldPlayer>();
				if (player == null) {
					player = m_avatar.gameObject.AddComponent<FieldPlayer>();
				}
				setFieldPlayerParameter(player, fData.commonData);

				m_player = player;
			}

			// Must run last, since it positions and rebinds whatever m_avatar ended up being.
			setPlayerCommon();
		}

		/// <summary>
		/// Variant that takes the uniform from GameStateManager's user data instead of arguments
		/// when is_user_data is true.
		/// </summary>
		public void Init(FieldGuildUniformItems field_guild_uniform = null, KeeperGuildUniformItems keeper_guild_uniform = null, int index = -1, bool is_field_player = true, int edit_number = -1, bool is_user_data = true) {
			m_is_field_player = is_field_player;

			if (index != -1) {
				m_footballer_id = index;
			}

			// 既にロードしたものは捨てる
			if (m_avatar != null) {
				Object.Destroy(m_avatar.gameObject);
				m_avatar = null;
			}

			m_player			= null;
			m_bodyTextures		= null;

			OwnedFootballerData fData = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, m_footballer_id);

			fData.SetupMyTeam(1);

			UserData ud = GameStateManager.mUserData.mValue;
			UniformAvatarInfomation uData = new UniformAvatarInfomation();

			// アバター作成
			if (fData != null) {
				// With is_user_data true and no user data loaded, this block is skipped and the
				// dummy path below builds the avatar.
				if ((is_user_data == false) || (ud != null))
                {
					int	number = cNumberTable[ (int)fData.commonData.position_id ];
					if (edit_number != -1) {
						number = edit_number;
					}

					if (is_field_player == false) {
						if (is_user_data) {
							uData.CopyFrom(ud.keeper_uniform);
						}
						// Keeper branch: the same steps as the field branch, but reading
						// keeper_uniform and loading textures with isFieldPlayer false.
						m_bodyTextures = LoadGuildUniformTextureCommon(uData, false, field_guild_uniform, keeper_guild_uniform);


						m_avatar = createFieldPlayerAvatar( number, fData.commonData, uData, m_bodyTextures );
						m_avatar.name = fData.commonData.name;

						m_avatar.gameObject.tag = "Goal Keeper";

						GoalKeeper player = m_avatar.gameObject.GetComponent<GoalKeeper>();
						if (player == null) {
							player = m_avatar.gameObject.AddComponent<GoalKeeper>();
						}
						setGoalKeeperParameter(player, fData.commonData);

						m_player = player;
					} else {
						if (is_user_data) {
							uData.CopyFrom(ud.field_uniform);
						}
						m_bodyTextures = LoadGuildUniformTextureCommon(uData, true, field_guild_uniform, keeper_guild_uniform);

						m_avatar = createFieldPlayerAvatar( number, fData.commonData, uData, m_bodyTextures );
						m_avatar.name = fData.commonData.name;

						m_avatar.gameObject.tag = "Field Player";

						FieldPlayer player = m_avatar.gameObject.GetComponent<FieldPlayer>();
						if (player == null) {
							player = m_avatar.gameObject.AddComponent<FieldPlayer>();
						}
						setFieldPlayerParameter(player, fData.commonData);

						m_player = player;
					}
				}
			}
		
			// ここまでの処理でアバターが作られなかった場合は、ダミーアバターでも表示する
			if (m_avatar == null) {
                // The dummy has no copied uniform, so its player type is set from the requested
                // role before the textures are built.
                uData.player_type = is_field_player ? PlayerAvatarType.FieldPlayer : PlayerAvatarType.GoalKeeper;
				m_bodyTextures = LoadGuildUniformTextureCommon(uData, is_field_player, field_guild_uniform, keeper_guild_uniform);
				m_avatar  = createDummyPlayer(uData, m_bodyTextures);
				m_avatar.name = "DummyPlayer";
			}

			// Runs for both the normal and the dummy avatar; the normal branches above have
			// already done this tagging and setup once.
			if (!is_field_player) {
				m_avatar.gameObject.tag = "Goal Keeper";
				
				GoalKeeper player = m_avatar.gameObject.GetComponent<GoalKeeper>();
				if (player == null) {
					player = m_avatar.gameObject.AddComponent<GoalKeeper>();
				}
				setGoalKeeperParameter(player, fData.commonData);

				m_player = player;
				
			} else {
				m_avatar.gameObject.tag = "Field Player";
				
				FieldPlayer player = m_avatar.gameObject.GetComponent<FieldPlayer>();
				if (player == null) {
					player = m_avatar.gameObject.AddComponent<FieldPlayer>();
				}
				setFieldPlayerParameter(player, fData.commonData);

				m_player = player;
			}

			setPlayerCommon();
		}

		/// <summary>
		/// Repaints the current avatar's uniform from the user data with optional guild overrides,
		/// without rebuilding the avatar or the player parameters.
		/// </summary>
		public void UpdateUniform(FieldGuildUniformItems field_guild_uniform = null, KeeperGuildUniformItems keeper_guild_uniform = null) {
			if ((m_footballer_id == -1) || (m_avatar == null)) return;

			// The avatar is hidden while its uniform is swapped and shown again after the Animator
			// is rebound.
			m_avatar.gameObject.SetActive(false);

			OwnedFootballerData fData = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, m_footballer_id);
			fData.SetupMyTeam(1);

			UserData ud = GameStateManager.mUserData.mValue;

			UniformAvatarInfomation uData = new UniformAvatarInfomation();

			// アバター作成
			if (fData != null) {
				// With no user data, uData stays empty and m_bodyTextures keeps the previous
				// atlas, and both are still passed to the avatar.
				if (ud != null) {
					if (!m_is_field_player) {
						// This takes a copy of ud's uniform, so guild substitutions in
						// LoadGuildUniformTextureCommon do not change the stored user
						// uniform.
						uData.CopyFrom(ud.keeper_uniform);
						m_bodyTextures = LoadGuildUniformTextureCommon(uData, false, field_guild_uniform, keeper_guild_uniform);
					} else if (m_is_field_player) {
						uData.CopyFrom(ud.field_uniform);
						m_bodyTextures = LoadGuildUniformTextureCommon(uData, true, field_guild_uniform, keeper_guild_uniform);
					}
				}
			}

			m_avatar.UpdateUniform(uData, m_bodyTextures);


			Animator anime = this.gameObject.GetComponent<Animator>();
			// Rebind makes the Animator pick up the avatar's changed properties and mesh data.
			anime.Rebind();

			m_avatar.gameObject.SetActive(true);
		}

		//--------------------------------------------------------
		//		外部からのアクセス関数
		//--------------------------------------------------------
		/// <summary>
		/// 選手クラスのアクセスを返します
		/// </summary>
		/// <returns></returns>
		public Player GetPlayer() {
			return m_player;
		}

		//--------------------------------------------------------
		//		テクスチャ読み込み用
		//--------------------------------------------------------
		#region TextureLoad
		/// <summary>
		/// フィールドプレイヤー用のアバターの作成
		/// </summary>
		/// <param name="index"/>
		/// <param name="pData"></param>
		/// <param name="uData"></param>
		/// <returns></returns>
		private AvatarController createFieldPlayerAvatar( int index
														, CommonFootballerData	pData
														, UniformAvatarInfomation	uData
														, Color32[]				_bodyTextures
													) {
			

			// Parented under this object; its local transform is reset later in setPlayerCommon.
			return createAvatarCommon(index, pData.GetPersonAvatarInfomation(), uData, _bodyTextures, transform, false);
		}

		/// <summary>
		/// Wraps the shirt number, person data and uniform into PlayerAvatarInfomation and hands it
		/// with the atlas to AvatarController.Create.
		/// </summary>
		private AvatarController createAvatarCommon(int index, PersonAvatarInfomation person, UniformAvatarInfomation uData, Color32[] _bodyTextures, Transform parent, bool isGenerate=true) {

			PlayerAvatarInfomation playerData = null;
			playerData = new PlayerAvatarInfomation();
			playerData.number	= index;
			playerData.person	= person;
			playerData.uniform	= uData;

			PlayerAvatar.AvatarInfomation avatarInfo = null;
			avatarInfo = new PlayerAvatar.AvatarInfomation();
			avatarInfo.SetInfomation(playerData, _bodyTextures);

			AvatarController	avatar = AvatarController.Create( avatarInfo, isGenerate, false );
			// This SetParent keeps the world position, unlike createDummyPlayer; setPlayerCommon
			// zeroes the local position, rotation and scale afterwards.
			avatar.transform.SetParent(parent);
			return avatar;
		}

		/// <summary>
		/// ギルドユニフォームを考慮したユニフォームテクスチャの読み込み
		/// （ギルドアイテムが有効な部位はユニフォーム情報も書き換える）
		/// </summary>
		/// <param name="uniform"></param>
		/// <param name="isFieldPlayer"></param>
		/// <param name="field_guild_uniform"></param>
		/// <param name="keeper_guild_uniform"></param>
		/// <returns></returns>
		public Color32[] LoadGuildUniformTextureCommon(UniformAvatarInfomation uniform, bool isFieldPlayer, FieldGuildUniformItems field_guild_uniform = null, KeeperGuildUniformItems keeper_guild_uniform = null) {
			// Five texture slots in atlas order: 0 pants, 1 shirt, 2 socks, 3 shoes, 4 gloves.
			// Slots left unfilled reach AtlasBodyTex as null.
			Texture[] textures = new Texture[5];

			if (uniform != null) {
				// Only the guild set for the requested role counts, so a keeper given only
				// field_guild_uniform gets no guild items.
				bool hasGuildUniform = isFieldPlayer ? (field_guild_uniform != null) : (keeper_guild_uniform != null);

				// part runs from 0 to 6 but only 1 to 5 have cases; for 0 and 6 itemId stays -1
				// and nothing is loaded.
				for (int part = 0; part < 7; part++) {
					int				itemId		= -1;
					int				guildItemId	= 0;
					int				slot		= -1;
					GuildItemsData	guildItem	= null;

					switch (part) {
					case 1:		// シャツ
						// itemId is read before any guild rewrite, so the check below uses the
						// uniform's own part id.
						itemId = uniform.shirt_id;
						if (hasGuildUniform) {
							guildItemId = isFieldPlayer ? field_guild_uniform.shirt_guild_item_id : keeper_guild_uniform.shirt_guild_item_id;
							guildItem = GuildItemsDataManager.Get(guildItemId);
							if (guildItem != null) {
								// The uniform is rewritten only when the guild item exists, which
								// makes the avatar show the guild ids and colours.
								uniform.shirt_id		= guildItemId;
								uniform.shirt_color_id	= guildItem.avatar_shirt_color_id;
							}
						}
						slot = 1;
						break;
					case 2:		// パンツ
						itemId = uniform.pants_id;
						if (hasGuildUniform) {
							guildItemId = isFieldPlayer ? field_guild_uniform.pants_guild_item_id : keeper_guild_uniform.pants_guild_item_id;
							guildItem = GuildItemsDataManager.Get(guildItemId);
							if (guildItem != null) {
								uniform.pants_id		= guildItemId;
								uniform.pants_color_id	= guildItem.avatar_pants_color_id;
							}
						}
						slot = 0;
						break;
					case 3:		// ソックス
						itemId = uniform.socks_id;
						if (hasGuildUniform) {
							guildItemId = isFieldPlayer ? field_guild_uniform.socks_guild_item_id : keeper_guild_uniform.socks_guild_item_id;
							guildItem = GuildItemsDataManager.Get(guildItemId);
							if (guildItem != null) {
								uniform.socks_id		= guildItemId;
								uniform.socks_color_id	= guildItem.avatar_socks_color_id;
							}
						}
						slot = 2;
						break;
					case 4:		// シューズ
						// Shoes and gloves have no guild override.
						itemId = uniform.shoes_id;
						slot = 3;
						break;
					case 5:		// グローブ（キーパーのみ）
						// Field players leave itemId at -1, so slot 4 stays null.
						if (!isFieldPlayer) {
							itemId = uniform.gloves_id;
						}
						slot = 4;
						break;
					}

					// A part is drawn only when the uniform's own id is 0 or more. A non-zero
					// guild id wins; if it is unknown, the slot stays null with no fallback to the
					// regular item. Example: shirt_id 5 with guild id 0 loads ItemData 5 into slot
					// 1.
					if (itemId >= 0) {
						if (guildItemId != 0) {
							guildItem = GuildItemsDataManager.Get(guildItemId);
							if (guildItem != null) {
								textures[slot] = guildItem.LoadTexture();
							}
						} else {
							ItemData item = ItemDataManager.Get(itemId);
							if (item != null) {
								textures[slot] = item.LoadTexture();
							}
						}
					}
				}
			}

			// The slot textures are combined into one Color32 atlas.
			return GameStateManager.AtlasBodyTex(textures, null);
		}
		#endregion	// TextureLoad

		//--------------------------------------------------------
		//		パラメータのセットアップ
		//--------------------------------------------------------
		#region ParameterSetup
		/// <summary>
		/// フィールドプレイヤーパラメータのセットアップ
		/// </summary>
		/// <param name="player"></param>
		/// <param name="data"></param>
		private void setFieldPlayerParameter( FieldPlayer player, CommonFootballerData data ) {
			player.mName			= data.name;									// 氏名
			player.mPlayingYear		= data.playing_year;							// 所属年数
			player.mPositionCategory= (int)data.position_id;						// ポジショングループ
			
			// Leveled abilities from the owned record take precedence; without one, the unleveled
			// base values in data are used.
			OwnedFootballerData ownedData = player.GetOwnedFootballer();
			if(ownedData != null){
				player.mShotPower		= ownedData.AbilityKickPower;
				player.mShotAccuracy	= ownedData.AbilityKickAccuracy;
				player.mHeader			= ownedData.AbilityHeading;
				player.mAgility			= ownedData.AbilityFinish;
				player.mAssist			= ownedData.AbilityAssist;
				player.mControl			= ownedData.AbilityControl;
				player.mDefense			= ownedData.AbilityDeffense;
				player.mSpeed			= ownedData.AbilitySpeed;
				player.mToughness		= ownedData.AbilityToughness;
				player.mStamina			= ownedData.AbilityStamina;
				player.mVision			= ownedData.AbilityVision;
				player.mTackle			= ownedData.AbilityTackle;
			}
			else{
				player.mShotPower		= data.UnlevelAbilityKickPower;					// 蹴る能力（初期）
				player.mShotAccuracy	= data.UnlevelAbilityKickAccuracy;				// 精度能力（初期）
				player.mHeader			= data.UnlevelAbilityHeading;					// ヘディング（初期）
				player.mAgility			= data.UnlevelAbilityFinish;					// 決定力
				player.mAssist			= data.UnlevelAbilityAssist;					// アシスト能力（初期）
				player.mControl			= data.UnlevelAbilityControl;					// コントロールY
				player.mDefense			= data.UnlevelAbilityDeffense;					// ディフェンス能力（初期）
				player.mSpeed			= data.UnlevelAbilitySpeed;						// スピード能力（初期）
				player.mToughness		= data.UnlevelAbilityToughness;					// 体の強さ（初期）
				player.mStamina			= data.UnlevelAbilityStamina;					// スタミナ（初期）
				player.mVision			= data.UnlevelAbilityVision;					// 広い視野
				player.mTackle			= data.UnlevelAbilityTackle;					// タックル
			}

			// 18ポジション分のデータをコピー
			for(int i = 0; i < 18; i++) {
				// Copies position bonuses 0 to 17, so mAptitude must hold at least 18 entries.
				player.mAptitude[i]	= data.GetPositionBonus( i );
			}
			
			// スキルを設定
			player.SetSkill(data.skill_id1, data.skill_id2, data.skill_id3, data.setplay_skill_id, data.passive_skill_id);

			player.mWeight		= data.weight;
			
			RarityData rarity = RarityDataManager.Get(data.rarity_id);
			// mRarityCount takes the id of the rarity record looked up by data.rarity_id.
			player.mRarityCount = (int)rarity.id;
			
			player.mRarityType	= data.other_pc_footballers_specialty_id;
			
			player.mNationalityID	= data.nationality_id;			// 国籍

			player.mFootballerType	= OwnedFootballerType.Pc;
			// Marks the player as a PC footballer carrying the id its data was built from.
			player.m_PcFootballerID	= m_footballer_id;

		}

		/// <summary>
		/// ゴールキーパのパラメータのセットアップ
		/// </summary>
		/// <param name="player"></param>
		/// <param name="data"></param>
		private void setGoalKeeperParameter( GoalKeeper player, CommonFootballerData data) {
			player.mName			= data.name;									// 氏名
			player.mPlayingYear		= data.playing_year;							// 所属年数
			player.mPositionCategory= (int)data.position_id;						// ポジショングループ
			
			// Same precedence as for field players but with the six keeper abilities; no aptitude
			// table is copied for keepers.
			OwnedFootballerData ownedData = player.GetOwnedFootballer();
			if(ownedData != null){
				player.mJump				= ownedData.AbilityJump;
				player.mSaving				= ownedData.AbilitySaving;
				player.mToughness			= ownedData.AbilityToughness;
				player.mPositioning			= ownedData.AbilityPositioning;
				player.mReaction			= ownedData.AbilityReaction;
				player.mCoarching			= ownedData.AbilityCoaching;
			}
			else{
				player.mJump				= data.UnlevelAbilityJump;						// ジャンプ能力（初期）
				player.mSaving				= data.UnlevelAbilitySaving;					// セービング（初期）
				player.mToughness			= data.UnlevelAbilityToughness;					// 体の強さ（初期）
				player.mPositioning			= data.UnlevelAbilityPositioning;				// ポジショニング（初期）
				player.mReaction			= data.UnlevelAbilityReaction;					// 反射能力（初期）
				player.mCoarching			= data.UnlevelAbilityCoaching;					// コーチング（初期）
			}
			
			player.SetSkill(data.skill_id1, data.skill_id2, data.skill_id3, data.setplay_skill_id,data.passive_skill_id);

			player.mWeight				= data.weight;
			
			RarityData rarity = RarityDataManager.Get(data.rarity_id);
			player.mRarityCount = (int)rarity.id;
			
			player.mRarityType			= data.other_pc_footballers_specialty_id;
			
			player.mNationalityID	= data.nationality_id;			// 国籍

			player.mFootballerType			= OwnedFootballerType.Pc;
			player.m_PcFootballerID			= m_footballer_id;
		}
		#endregion	// ParameterSetup


		/// <summary>
		///	選手の汎用データのアバター設定初期化処理
		/// </summary>
		private AvatarController createDummyPlayer( UniformAvatarInfomation uniform, Color32[] uniformImage) {
			AvatarController avatar	= AvatarController.CreateDummy( uniform, uniformImage );
			// worldPositionStays false keeps the dummy's local transform relative to this object.
			avatar.transform.SetParent(transform, false);
			return avatar;
		}

		/// <summary>
		///	選手のオブジェクトに対する共通の初期化設定処理 (不定期に呼ばれ各座標等が更新される）
		/// </summary>
		private void setPlayerCommon() {
			if (m_avatar != null) {
                // Generate runs only when IsClean reports true for Normal access; otherwise the
                // avatar is left as created.
                if (m_avatar.IsClean(AvatarController.AccessFlag.Normal)) {
                    m_avatar.Generate(false, AvatarController.AccessFlag.Normal);
                }

				// Local position, rotation and scale are reset so the avatar sits exactly on this
				// object whatever SetParent kept.
				Transform trans		= m_avatar.gameObject.transform;

				// 座標の更新
				trans.localPosition = new Vector3(0f, 0f, 0f);

				// 回転の更新
				trans.localRotation = Quaternion.identity;
			
				// スケール変更
				trans.localScale = new Vector3(1f, 1f, 1f);

				// The controller is loaded only when both names are set and the bundle file exists
				// locally; any miss leaves eAnimator unchanged.
				if (string.IsNullOrEmpty(eAnimationName) == false) {
					AssetBundle	asset = null;
					// 指定アニメーション読み込み
					if ((string.IsNullOrEmpty(eAssetName) == false) && (AssetBundleLoader.mInstance.IsExistFile(eAssetName))) {
						asset = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(eAssetName);
					}
					if (asset != null) {
						RuntimeAnimatorController	asset_orig = null;
						asset_orig = asset.LoadAsset(eAnimationName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
						if ((asset_orig != null) && (eAnimator != null)) {
							eAnimator.runtimeAnimatorController	= asset_orig;
							eAnimator.Rebind();
						}
					}
					asset	= null;
				}

				Animator anime = this.gameObject.GetComponent<Animator>();
				// This object's own Animator is rebound once the new avatar is in place, also when
				// no controller was loaded.
				anime.Rebind();
			}
		}

		/// <summary>
		/// クリアー処理
		/// </summary>
		public void Clear() {
			if (m_player != null) {
				m_player = null;
			}
			if (m_avatar != null) {
				// CleanAvatar runs before Destroy, while the avatar object is still in place.
				m_avatar.CleanAvatar(AvatarController.AccessFlag.Normal);
				Object.Destroy(m_avatar.gameObject);
				m_avatar = null;
			}

			if (eAnimator != null) {
				// eAnimator then has no controller until a later Init loads one again through
				// setPlayerCommon.
				eAnimator.runtimeAnimatorController	= null;
			}
		}

	}
}
