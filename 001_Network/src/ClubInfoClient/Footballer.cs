/*
 * Builds and refreshes the 3D avatar for one footballer under this object. Init looks up the
 * footballer by id and reads the user's stored field or keeper uniform. LoadUniformTextureCommon
 * applies any item overrides and packs the part textures into one body image. Init then creates
 * the avatar, or a dummy when data is missing, and attaches a FieldPlayer or GoalKeeper carrying
 * the footballer's stats. setPlayerCommon finishes by placing the avatar and rebinding animation.
 * UpdateUniform works on the avatar and textures that Init stores in fields, so Init must run
 * first.
 */
using UnityEngine;

namespace ClubInfoClient
{
	/// <summary>
	/// Init, UpdateUniform and setPlayerCommon fetch this Animator with GetComponent and call
	/// Rebind on it without a null check, and this attribute keeps one on the object.
	/// </summary>
	[RequireComponent(typeof(Animator))]
	public class Footballer : MonoBehaviour
	{
		/// <summary>
		/// Id used to look up the footballer in the PC footballer table. Init replaces it only when
		/// given an index other than -1, so a later Init with the default index rebuilds the same
		/// footballer.
		/// </summary>
		private int					m_footballerId;
		/// <summary>
		/// Chooses the field or keeper uniform, the tag and the player component. Each Init sets it
		/// and UpdateUniform reads it.
		/// </summary>
		private bool				m_isFieldPlayer = true;
		/// <summary>
		/// Child avatar built by Init. The previous one is destroyed at the start of every Init.
		/// </summary>
		private PlayerAvatar.AvatarController	m_avatar;
		private Player				m_player;
		/// <summary>
		/// Packed body texture from LoadUniformTextureCommon. UpdateUniform returns early while
		/// this is null.
		/// </summary>
		private Color32[]			m_bodyTextures;
		/// <summary>
		/// The animator controller name, its asset bundle name and the Animator that receives it,
		/// all read only by setPlayerCommon.
		/// </summary>
		public string				eAnimationName;
		public Animator				eAnimator;
		public string				eAssetName;

		/// <summary>
		/// Shirt number indexed by the PositionId value cast to int, so index 1 gives 11. A
		/// position value outside these five entries throws IndexOutOfRangeException here and in
		/// Init.
		/// </summary>
		private static readonly int[] UNIFORM_NUMBER = {
				0,		// GK(GKの背番号は現在存在しない)
				11,		// DF
				7,		// MF
				2,		// FW
				1,		// H
			};

		/// <summary>
		/// Reads the same table Init uses for the avatar's number.
		/// </summary>
		public static int UniformNumber(PositionId position_id)
        {
			return UNIFORM_NUMBER[(int)position_id];
		}

		public void Init(FieldUniformItems field_uniform = null, KeeperUniformItems keeper_uniform = null, int index = -1, bool is_field_player = true)
		{
			m_isFieldPlayer = is_field_player;

			// An index of -1 keeps the current id, so a rebuild can be asked for with only new
			// uniform items.
			if (index != -1)
			{
				m_footballerId = index;
			}
			// Each Init starts over: the old avatar is destroyed and the textures and player
			// reference are cleared before anything is rebuilt.
			if (m_avatar != null)
			{
				Destroy(m_avatar.gameObject);
				m_avatar = null;
			}
			m_player = null;
			m_bodyTextures = null;
			
			// The avatar and stats need both the footballer row and the user data. If either is
			// null, the dummy path below runs instead.
			CommonFootballerData footballer_data = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(m_footballerId);
			var user_data = GameStateManager.mUserData.mValue;
			// A new UniformAvatarInfomation is filled here because LoadUniformTextureCommon writes
			// item overrides into the object it receives.
			var uniform_info = new UniformAvatarInfomation();
			if (footballer_data != null && user_data != null)
			{
				if (m_isFieldPlayer)
				{
					uniform_info.CopyFrom(user_data.field_uniform);
					uniform_info.SetItem(user_data.field_uniform_items);
					// Textures are built before the avatar and may rewrite part ids in
					// uniform_info, so the avatar is created from the overridden ids.
					m_bodyTextures = LoadUniformTextureCommon(uniform_info, true, field_uniform, keeper_uniform);
					int player_number = UNIFORM_NUMBER[(int)footballer_data.position_id];
					m_avatar = createFieldPlayerAvatar(player_number, footballer_data, uniform_info, m_bodyTextures);
					m_avatar.name = footballer_data.name;
				}
				else
				{
					// The keeper branch differs only in which stored uniform and items it reads
					// and in passing false to the texture loader. The avatar is built by the same
					// method.
					uniform_info.CopyFrom(user_data.keeper_uniform);
					uniform_info.SetItem(user_data.keeper_uniform_items);
					m_bodyTextures = LoadUniformTextureCommon(uniform_info, false, field_uniform, keeper_uniform);
					int player_number = UNIFORM_NUMBER[(int)footballer_data.position_id];
					m_avatar = createFieldPlayerAvatar(player_number, footballer_data, uniform_info, m_bodyTextures);
					m_avatar.name = footballer_data.name;
				}
			}

			// Reached when the footballer row or the user data is missing. The player type comes
			// from the flag, so the dummy and its textures match field or keeper.
			if (m_avatar == null)
			{
				uniform_info.player_type = m_isFieldPlayer ? PlayerAvatarType.FieldPlayer : PlayerAvatarType.GoalKeeper;
				m_bodyTextures = LoadUniformTextureCommon(uniform_info, m_isFieldPlayer, field_uniform, keeper_uniform);
				m_avatar = createDummyPlayer(uniform_info, m_bodyTextures);
				m_avatar.name = "DummyPlayer";
			}

			// An existing FieldPlayer or GoalKeeper on the avatar is reused rather than a second
			// one added. Stats are copied only when footballer data exists, so a dummy gets the
			// component without them.
			if (m_isFieldPlayer)
			{
				m_avatar.gameObject.tag = "Field Player";
				var field_player = m_avatar.gameObject.GetComponent<FieldPlayer>();
				if (field_player == null)
				{
					field_player = m_avatar.gameObject.AddComponent<FieldPlayer>();
				}
				if (footballer_data != null)
				{
					setFieldPlayerParameter(field_player, footballer_data);
				}
				m_player = field_player;
			}
			else
			{
				m_avatar.gameObject.tag = "Goal Keeper";
				var goal_keeper = m_avatar.gameObject.GetComponent<GoalKeeper>();
				if (goal_keeper == null)
				{
					goal_keeper = m_avatar.gameObject.AddComponent<GoalKeeper>();
				}
				if (footballer_data != null)
				{
					setGoalKeeperParameter(goal_keeper, footballer_data);
				}
				m_player = goal_keeper;
			}

			// Runs last because it may generate the avatar and it rebinds animators against the
			// finished hierarchy.
			setPlayerCommon();
		}

		public void UpdateUniform(FieldUniformItems field_uniform = null, KeeperUniformItems keeper_uniform = null)
		{
			// Needs the avatar and textures left by Init, which are null before Init has run.
			if (m_footballerId == -1 || m_avatar == null || m_bodyTextures == null)
            {
				return;
            }

			// The avatar stays hidden while its uniform is swapped and is shown again only after
			// the Animator is rebound.
			m_avatar.gameObject.SetActive(false);

			CommonFootballerData footballer_data = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(m_footballerId);
			var user_data = GameStateManager.mUserData.mValue;
			var uniform_info = new UniformAvatarInfomation();
			// If the footballer or user data is missing, uniform_info stays new and m_bodyTextures
			// keeps the textures from the previous build.
			if (footballer_data != null && user_data != null)
			{
				if (m_isFieldPlayer)
				{
					// As in Init, the user's uniform is copied so the item overrides are written
					// into the copy.
					uniform_info.CopyFrom(user_data.field_uniform);
					m_bodyTextures = LoadUniformTextureCommon(uniform_info, true, field_uniform, keeper_uniform);
				}
				else
				{
					uniform_info.CopyFrom(user_data.keeper_uniform);
					m_bodyTextures = LoadUniformTextureCommon(uniform_info, false, field_uniform, keeper_uniform);
				}
			}
			m_avatar.UpdateUniform(uniform_info, m_bodyTextures);
			Animator animator = gameObject.GetComponent<Animator>();
			animator.Rebind();
			m_avatar.gameObject.SetActive(true);
		}

		public void Reset()
		{
		}

		public Player GetPlayer()
		{
			return m_player;
		}

		/// <summary>
		/// Uses the shirt number as the avatar number and passes is_generate as false. Generation
		/// is left to setPlayerCommon, which calls Generate when the avatar reports IsClean.
		/// </summary>
		private PlayerAvatar.AvatarController createFieldPlayerAvatar(int index, CommonFootballerData player_data, UniformAvatarInfomation uniform_info, Color32[] body_textures)
		{
			return createAvatarCommon(index, player_data.GetPersonAvatarInfomation(), uniform_info, body_textures, transform, false);
		}

		/// <summary>
		/// Bundles number, person and uniform into one avatar description with the packed textures.
		/// It parents the new avatar to parent and gives it this object's layer. SetParent keeps
		/// the world pose here, and setPlayerCommon later resets the local transform.
		/// </summary>
		private PlayerAvatar.AvatarController createAvatarCommon(int index, PersonAvatarInfomation person, UniformAvatarInfomation uniform_info, Color32[] body_textures, Transform parent, bool is_generate = true)
		{
			var av = new PlayerAvatarInfomation();
			av.number = index;
			av.person = person;
			av.uniform = uniform_info;
			var avatar_info = new PlayerAvatar.AvatarInfomation();
			avatar_info.SetInfomation(av, body_textures);
			var avatar_controller = PlayerAvatar.AvatarController.Create(avatar_info, is_generate, false);
			avatar_controller.transform.SetParent(parent);
			var layer = gameObject.layer;
			avatar_controller.gameObject.layer = layer;
			return avatar_controller;
		}

		/// <summary>
		/// Returns one packed body texture, or null when uniform is null. Item ids in field_uniform
		/// or keeper_uniform override the part ids and colors stored in uniform. is_away swaps the
		/// field shirt and pants for the away designs with the given color. Keeper parts ignore
		/// is_away and field_uniform.
		/// </summary>
		public Color32[] LoadUniformTextureCommon(UniformAvatarInfomation uniform, bool is_field_player, FieldUniformItems field_uniform = null, KeeperUniformItems keeper_uniform = null, bool is_away = false, int field_player_shirt_pants_color = 4)
		{
			if (uniform == null)
			{
				return null;
			}

			// Five slots filled by checker: pants 0, shirt 1, socks 2, shoes 3, gloves 4. Slots
			// left unfilled are passed to AtlasBodyTex as null.
			Texture[] tex = new Texture[5];
			int parts_id = -1;
			int parts_color_id = -1;
			int item_id = 0;
			int set_id = -1;
			int set_item_id = 0;
			int set_avatar_color_id = -1;
			int checker = -1;
			ItemData parts_item = null;

			// Visits indices 0 to 6. Only the five handled BodyPart values set an id, so any other
			// index leaves parts_id and set_id at -1 and loads nothing.
			for (int i = 0; i < 7; i++)
			{
				parts_id = -1;
				parts_color_id = -1;
				item_id = 0;
				set_id = -1;
				set_item_id = 0;
				set_avatar_color_id = -1;
				checker = -1;
				parts_item = null;

				//ここからはセットアイテムのカットデータ用の処理
				if (i == (int)PlayerAvatar.BodyPart.Shirt)
				{
					// Field ids are read into locals before the item override writes the item's
					// ids into uniform. uniform then holds the item's ids, while the texture comes
					// from the item itself when item_id is nonzero.
					if (is_field_player)
					{
						parts_id = uniform.shirt_id;
						parts_color_id = uniform.shirt_color_id;
						if (is_away)
						{
							parts_id = PlayerAvatar.AvatarDefine.AWAY_UNIFORM_FIELD_SHIRT;
							parts_color_id = field_player_shirt_pants_color;
						}
						if (field_uniform != null)
						{
							item_id = field_uniform.shirt_item_id;
							parts_item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(item_id);
							if (parts_item != null)
							{
								uniform.shirt_id = parts_item.avatar_shirt_id;
								uniform.shirt_color_id = parts_item.avatar_shirt_color_id;
							}
						}
					}
					else
					{
						set_id = uniform.shirt_id;
						set_avatar_color_id = uniform.shirt_color_id;
						if (keeper_uniform != null)
						{
							set_item_id = keeper_uniform.shirt_item_id;
							parts_item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(set_item_id);
							if (parts_item != null)
							{
								uniform.shirt_id = parts_item.avatar_shirt_id;
								uniform.shirt_color_id = parts_item.avatar_shirt_color_id;
							}
						}
					}
					checker = 1;	// セットアイテムのカットデータ格納場所
				}
				else if (i == (int)PlayerAvatar.BodyPart.Pants)
				{
					if (is_field_player)
					{
						parts_id = uniform.pants_id;
						parts_color_id = uniform.pants_color_id;
						if (is_away)
						{
							parts_id = PlayerAvatar.AvatarDefine.AWAY_UNIFORM_PANTS;
							parts_color_id = field_player_shirt_pants_color;
						}
						if (field_uniform != null)
						{
							item_id = field_uniform.pants_item_id;
							parts_item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(item_id);
							if (parts_item != null)
							{
								uniform.pants_id = parts_item.avatar_pants_id;
								uniform.pants_color_id = parts_item.avatar_pants_color_id;
							}
						}
					}
					else
					{
						set_id = uniform.pants_id;
						set_avatar_color_id = uniform.pants_color_id;
						if (keeper_uniform != null)
						{
							set_item_id = keeper_uniform.pants_item_id;
							parts_item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(set_item_id);
							if (parts_item != null)
							{
								uniform.pants_id = parts_item.avatar_pants_id;
								uniform.pants_color_id = parts_item.avatar_pants_color_id;
							}
						}
					}
					checker = 0;	// セットアイテムのカットデータ格納場所
				}
				else if (i == (int)PlayerAvatar.BodyPart.Socks)
				{
					if (is_field_player)
					{
						parts_id = uniform.socks_id;
						parts_color_id = uniform.socks_color_id;
						if (field_uniform != null)
						{
							item_id = field_uniform.socks_item_id;
							parts_item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(item_id);
							if (parts_item != null)
							{
								uniform.socks_id = parts_item.avatar_socks_id;
								uniform.socks_color_id = parts_item.avatar_socks_color_id;
							}
						}
					}
					else
					{
						set_id = uniform.socks_id;
						set_avatar_color_id = uniform.socks_color_id;
						if (keeper_uniform != null)
						{
							set_item_id = keeper_uniform.socks_item_id;
							parts_item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(set_item_id);
							if (parts_item != null)
							{
								uniform.socks_id = parts_item.avatar_socks_id;
								uniform.socks_color_id = parts_item.avatar_socks_color_id;
							}
						}
					}
					checker = 2;	// セットアイテムのカットデータ格納場所
				}
				else if (i == (int)PlayerAvatar.BodyPart.Shoes)
				{
					if (is_field_player)
					{
						parts_id = uniform.shoes_id;
						parts_color_id = uniform.shoes_color_id;
						if (field_uniform != null)
						{
							item_id = field_uniform.shoes_item_id;
							parts_item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(item_id);
							if (parts_item != null)
							{
								uniform.shoes_id = parts_item.avatar_shoes_id;
								uniform.shoes_color_id = parts_item.avatar_shoes_color_id;
							}
						}
					}
					else
					{
						set_id = uniform.shoes_id;
						set_avatar_color_id = uniform.shoes_color_id;
						if (keeper_uniform != null)
						{
							set_item_id = keeper_uniform.shoes_item_id;
							parts_item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(set_item_id);
							if (parts_item != null)
							{
								uniform.shoes_id = parts_item.avatar_shoes_id;
								uniform.shoes_color_id = parts_item.avatar_shoes_color_id;
							}
						}
					}
					checker = 3;	// セットアイテムのカットデータ格納場所
				}
				else if (i == (int)PlayerAvatar.BodyPart.Gloves)
				{
					// Gloves are keeper-only. For a field player parts_id stays -1, so slot 4
					// stays empty.
					if (!is_field_player)
					{
						set_id = uniform.gloves_id;
						set_avatar_color_id = uniform.gloves_color_id;
						if (keeper_uniform != null)
						{
							set_item_id = keeper_uniform.gloves_item_id;
							parts_item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(set_item_id);
							if (parts_item != null)
							{
								uniform.gloves_id = parts_item.avatar_gloves_id;
								uniform.gloves_color_id = parts_item.avatar_gloves_color_id;
							}
						}
					}
					checker = 4;	// セットアイテムのカットデータ格納場所
				}

				// A nonzero item id loads that item's texture. Otherwise the avatar item is looked
				// up by part, player type, id and color. A negative part id skips the part.
				if (is_field_player)
				{
					if (parts_id >= 0)
					{
						// An item id with no item row leaves the slot null and does not fall back
						// to the stored ids.
						if (item_id != 0)
						{
							parts_item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(item_id);
							if (parts_item != null)
							{
								tex[checker] = parts_item.LoadTexture();
							}
						}
						else
						{
							// Example: a field shirt with no item, shirt_id 3 and color 2 loads
							// the FieldPlayer shirt item for id 3 and color 2 into slot 1.
							parts_item = ItemDataManager.GetAvatarItemData((PlayerAvatar.BodyPart)i, PlayerAvatar.PlayerType.FieldPlayer, parts_id, parts_color_id);
							if (parts_item != null)
							{
								tex[checker] = parts_item.LoadTexture();
							}
						}
					}
				}
				else // GK
				{
					if (set_id >= 0)
					{
						if (set_item_id != 0)
						{
							parts_item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(set_item_id);
							if (parts_item != null)
							{
								tex[checker] = parts_item.LoadTexture();
							}
						}
						else
						{
							parts_item = ItemDataManager.GetAvatarItemData((PlayerAvatar.BodyPart)i, PlayerAvatar.PlayerType.GoalKeeper, set_id, set_avatar_color_id);
							if (parts_item != null)
							{
								tex[checker] = parts_item.LoadTexture();
							}
						}
					}
				}
			}
			// Combines the five slots into the single Color32 array that callers store in
			// m_bodyTextures.
			return GameStateManager.AtlasBodyTex(tex);
		}

		/// <summary>
		/// Abilities come from the owned footballer the player returns when there is one, otherwise
		/// from the data's Unlevel values. Position bonuses, skills and rarity always come from the
		/// data.
		/// </summary>
		private void setFieldPlayerParameter(FieldPlayer player, CommonFootballerData data)
		{
			player.mName = data.name;
			player.mPlayingYear = data.playing_year;
			player.mPositionCategory = (int)data.position_id;
			var footballer = player.GetOwnedFootballer();
			if (footballer != null)
			{
				player.mShotPower = footballer.AbilityKickPower;
				player.mShotAccuracy = footballer.AbilityKickAccuracy;
				player.mHeader = footballer.AbilityHeading;
				player.mAgility = footballer.AbilityFinish;
				player.mAssist = footballer.AbilityAssist;
				player.mControl = footballer.AbilityControl;
				player.mDefense = footballer.AbilityDeffense;
				player.mSpeed = footballer.AbilitySpeed;
				player.mToughness = footballer.AbilityToughness;
				player.mStamina = footballer.AbilityStamina;
				player.mVision = footballer.AbilityVision;
				player.mTackle = footballer.AbilityTackle;
			}
			else
			{
				player.mShotPower = data.UnlevelAbilityKickPower;
				player.mShotAccuracy = data.UnlevelAbilityKickAccuracy;
				player.mHeader = data.UnlevelAbilityHeading;
				player.mAgility = data.UnlevelAbilityFinish;
				player.mAssist = data.UnlevelAbilityAssist;
				player.mControl = data.UnlevelAbilityControl;
				player.mDefense = data.UnlevelAbilityDeffense;
				player.mSpeed = data.UnlevelAbilitySpeed;
				player.mToughness = data.UnlevelAbilityToughness;
				player.mStamina = data.UnlevelAbilityStamina;
				player.mVision = data.UnlevelAbilityVision;
				player.mTackle = data.UnlevelAbilityTackle;
			}
			// Writes indices 0 to 17 of mAptitude, which must hold at least 18 entries.
			for(int index = 0; index < 18; ++index)
            {
				player.mAptitude[index] = data.GetPositionBonus(index);
			}
			player.SetSkill(data.skill_id1, data.skill_id2, data.skill_id3, data.setplay_skill_id, data.passive_skill_id);
			player.mWeight = data.weight;
			// The rarity row must exist, because its id is read without a null check.
			var rarity_data = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(data.rarity_id);
			player.mRarityCount = rarity_data.id;
			player.mRarityType = data.other_pc_footballers_specialty_id;
			player.mNationalityID = data.nationality_id;
			player.mFootballerType = OwnedFootballerType.Pc;
			player.m_PcFootballerID = m_footballerId;
		}

		private void setGoalKeeperParameter(GoalKeeper player, CommonFootballerData data)
		{
			player.mName = data.name;
			player.mPlayingYear = data.playing_year;
			player.mPositionCategory = (int)data.position_id;
			var footballer = player.GetOwnedFootballer();
			if (footballer != null)
			{
				player.mJump = footballer.AbilityJump;
				player.mSaving = footballer.AbilitySaving;
				player.mToughness = footballer.AbilityToughness;
				player.mPositioning = footballer.AbilityPositioning;
				player.mReaction = footballer.AbilityReaction;
				player.mCoarching = footballer.AbilityCoaching;
			}
			else
			{
				player.mJump = data.UnlevelAbilityJump;
				player.mSaving = data.UnlevelAbilitySaving;
				player.mToughness = data.UnlevelAbilityToughness;
				player.mPositioning = data.UnlevelAbilityPositioning;
				player.mReaction = data.UnlevelAbilityReaction;
				player.mCoarching = data.UnlevelAbilityCoaching;
			}
			player.SetSkill(data.skill_id1, data.skill_id2, data.skill_id3, data.setplay_skill_id, data.passive_skill_id);
			player.mWeight = data.weight;
			var rarity_data = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(data.rarity_id);
			player.mRarityCount = rarity_data.id;
			player.mRarityType = data.other_pc_footballers_specialty_id;
			player.mNationalityID = data.nationality_id;
            player.mFootballerType = OwnedFootballerType.Pc;
			player.m_PcFootballerID = m_footballerId;
		}

		private PlayerAvatar.AvatarController createDummyPlayer(UniformAvatarInfomation uniform, Color32[] uniformImage)
        {
			var avatar_controller = PlayerAvatar.AvatarController.CreateDummy(uniform, uniformImage);
			avatar_controller.transform.SetParent(transform, false);
			return avatar_controller;
		}

		/// <summary>
		/// Generates the avatar if IsClean reports true and zeroes its local transform under this
		/// object. It may swap eAnimator's controller, then rebinds this object's Animator. Nothing
		/// happens without an avatar.
		/// </summary>
		private void setPlayerCommon()
		{
			if (m_avatar != null)
			{
				if (m_avatar.IsClean())
				{
					m_avatar.Generate();
				}
				var trans = m_avatar.gameObject.transform;
				trans.localPosition = new Vector3(0f, 0f, 0f);
				trans.localRotation = Quaternion.identity;
				trans.localScale = new Vector3(1f, 1f, 1f);
				if (!string.IsNullOrEmpty(eAnimationName))
				{
					AssetBundle asset = null;
					// The controller is loaded only when an animation name is set and the named
					// bundle exists locally. Otherwise eAnimator keeps its current controller.
					if (!string.IsNullOrEmpty(eAssetName) && AssetBundleLoader.mInstance.IsExistFile(eAssetName))
					{
						asset = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(eAssetName);
					}
					if(asset != null)
					{
						// The cast yields null when the asset is missing or of another type, so
						// the controller is assigned only on a match and only when eAnimator is
						// set.
						RuntimeAnimatorController anim = asset.LoadAsset(eAnimationName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
						if (anim != null && eAnimator != null)
						{
							eAnimator.runtimeAnimatorController = anim;
							eAnimator.Rebind();
						}
					}
				}

				// Rebinds even when no controller was swapped, so this Animator binds to the newly
				// built avatar.
				Animator animator = gameObject.GetComponent<Animator>();
				animator.Rebind();
			}
		}
	}
}
