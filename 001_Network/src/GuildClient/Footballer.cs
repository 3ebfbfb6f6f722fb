/*
 * Builds and refreshes a footballer's 3D avatar as a child of this GameObject. Both Init overloads
 * destroy any previous avatar and build an OwnedFootballerData for m_footballer_id on team 1. They
 * resolve a uniform (passed in, taken from the user's saved uniforms, or left at default) and let
 * guild uniform items override its parts through LoadGuildUniformTextureCommon. They then create a
 * numbered avatar, or a dummy when none is made, tag it and attach a GoalKeeper or FieldPlayer
 * component filled from the footballer's data, which GetPlayer returns. setPlayerCommon then
 * generates the avatar if needed, resets its local transform and rebinds the animators, and
 * UpdateUniform later re-skins the existing avatar without rebuilding it.
 */
using PlayerAvatar;
using DataBase;
using UnityEngine;

namespace GuildClient
{
    /// <summary>
    /// RequireComponent makes Unity add an Animator along with this component, so the
    /// GetComponent&lt;Animator&gt;() calls in UpdateUniform and setPlayerCommon find one to
    /// Rebind.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class Footballer : MonoBehaviour
    {
        /// <summary>
        /// Name of a RuntimeAnimatorController asset that setPlayerCommon loads from the eAssetName
        /// bundle; when it is null or empty, no controller is loaded.
        /// </summary>
        public string                   eAnimationName;
        /// <summary>
        /// Receives the controller loaded in setPlayerCommon and is rebound there; the Animator on
        /// this GameObject is rebound separately afterwards.
        /// </summary>
        public Animator                 eAnimator;
        public string                   eAssetName;
        /// <summary>
        /// Master id of the footballer whose data, default number and parameters are used; it is
        /// assigned only when Init gets an index other than -1, so a later Init with the default
        /// index reuses the previous id.
        /// </summary>
        private int                     m_footballer_id;
        /// <summary>
        /// Avatar built by the last Init, parented under this transform; the next Init destroys its
        /// GameObject before building a new one.
        /// </summary>
        private PlayerAvatar.AvatarController m_avatar;
        /// <summary>
        /// Component on m_avatar filled with the footballer's parameters: a GoalKeeper when
        /// m_is_field_player is false, otherwise a FieldPlayer.
        /// </summary>
        private Player                  m_player;
        /// <summary>
        /// Body atlas from the last texture load; it is passed to the avatar on creation and again
        /// in UpdateUniform.
        /// </summary>
        private Color32[]               m_bodyTextures;
        /// <summary>
        /// Chooses the keeper or field uniform, the parts that get textures, the tag and the
        /// component type, and stays set after Init so UpdateUniform re-skins the same role.
        /// </summary>
        private bool                    m_is_field_player = true;

        /// <summary>
        /// Default shirt number, indexed by the footballer's position_id: position_id 2 gives 7 and
        /// position_id 4 gives 1. The table has five entries, so position_id must be 0 to 4, and
        /// Init uses edit_number instead whenever that is not -1.
        /// </summary>
        private static readonly int[] UNIFORM_NUMBER =
{
    0,
    11,
    7,
    2,
    1,
};

        /// <summary>
        /// Builds the avatar from uniforms passed in by the caller: field_uniform is used for field
        /// players and keeper_uniform for keepers, and a null one leaves a default uniform. Guild
        /// items then override parts of it, and the avatar always gets this footballer's number and
        /// person data.
        /// </summary>
        public void Init(
        UniformAvatarInfomation field_uniform = null,
        UniformAvatarInfomation keeper_uniform = null,
        int index = -1,
        int edit_number = -1,
        bool is_field_player = true,
        FieldGuildUniformItems field_guild_uniform = null,
        KeeperGuildUniformItems keeper_guild_uniform = null
        )
        {
            m_is_field_player = is_field_player;

            //こうしんないようがある場合 ひきわたす
            if (index != -1 )
            {
                m_footballer_id = index;
            }

            //前回 アバターが作られていたら 破棄
            if (m_avatar != null)
            {
                // Destroying the previous avatar object first keeps repeated Init calls from
                // piling up avatars under this transform.
                Destroy(m_avatar.gameObject);
                m_avatar = null;
            }

            m_player = null;

            //選手
            m_bodyTextures = null;
            // The footballer data is rebuilt from m_footballer_id on every call and set up for
            // team 1 before commonData is read below.
            OwnedFootballerData data = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, m_footballer_id);
            data.SetupMyTeam(1);

            // Working uniform: CopyFrom fills it from the chosen source so the caller's object is
            // left alone, and the guild overrides in LoadGuildUniformTextureCommon are written
            // into this copy.
            UniformAvatarInfomation uniform_info = new UniformAvatarInfomation();

            if (m_is_field_player)
            {
                if (field_uniform != null)
                {
                    uniform_info.CopyFrom(field_uniform);
                }
            }
            else
            {
                if (keeper_uniform != null)
                {
                    uniform_info.CopyFrom(keeper_uniform);
                }
            }

            //ここで指定したユニフォーム情報を元に デフォルトテクスチャを書き換えていく
            m_bodyTextures = LoadGuildUniformTextureCommon(uniform_info, m_is_field_player, field_guild_uniform, keeper_guild_uniform); 
            
            //選手管理クラスに作成を依頼する
            if (data != null)
            {
                // Example: a position_id of 1 picks 11 from UNIFORM_NUMBER, and an edit_number of
                // 9 would replace it with 9.
                int number = UNIFORM_NUMBER[(int)data.commonData.position_id];
                if (edit_number != -1)
                {
                    number = edit_number;
                }

                // The avatar is created with isGenerate false; setPlayerCommon calls
                // Generate(false) on it later when IsClean returns true.
                m_avatar = createFieldPlayerAvatar(number, data.commonData, uniform_info, m_bodyTextures);
                m_avatar.name = data.commonData.name;
            }

            //ダミークラス
            if ( m_avatar == null)
            {
                // Fallback when creation returned null: a dummy built from the uniform and atlas
                // alone, without the footballer's person data.
                m_avatar = createDummyPlayer(uniform_info, m_bodyTextures);
                m_avatar.name = "DummyPlayer";
            }

            //已下 コマンドシステム用のスクリプトか
            if (!m_is_field_player)
            {
                //キーパーなら,
                m_avatar.gameObject.tag = "Goal Keeper";
                // An existing GoalKeeper on the avatar object is reused, so only one is ever
                // attached, and its parameters are overwritten either way.
                var goalkeeper = m_avatar.gameObject.GetComponent<GoalKeeper>();
                if( goalkeeper == null)
                {
                    goalkeeper = m_avatar.gameObject.AddComponent<GoalKeeper>();
                }
                // Parameters come from data.commonData even when the dummy is shown, so GetPlayer
                // still reports this footballer.
                setGoalKeeperParameter(goalkeeper, data.commonData);
                m_player = goalkeeper;
            }
            else
            {
                //キーパー以外..
                m_avatar.gameObject.tag = "Field Player";
                var fieldplayer = m_avatar.gameObject.GetComponent<FieldPlayer>();
                if (fieldplayer == null)
                {
                    fieldplayer = m_avatar.gameObject.AddComponent<FieldPlayer>();
                }
                setFieldPlayerParameter(fieldplayer, data.commonData);
                m_player = fieldplayer;
            }

            //Common
            setPlayerCommon();
        }

        /// <summary>
        /// Builds the avatar from the user's saved uniforms in GameStateManager.mUserData when
        /// is_user_data is true, and from a default uniform otherwise; guild items override parts
        /// in both cases. Its parameter order differs from the other overload, so positional
        /// arguments are not interchangeable.
        /// </summary>
        public void Init(FieldGuildUniformItems field_guild_uniform = null, KeeperGuildUniformItems keeper_guild_uniform = null, int index = -1
            , bool is_field_player = true, int edit_number = -1, bool is_user_data = true)
        {
            m_is_field_player = is_field_player;

            //こうしんないようがある場合 ひきわたす
            if (index != -1)
            {
                m_footballer_id = index;
            }

            //前回 アバターが作られていたら 破棄
            if (m_avatar != null)
            {
                Destroy(m_avatar.gameObject);
                m_avatar = null;
            }

            m_player = null;

            //選手
            m_bodyTextures = null;
            OwnedFootballerData data = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, m_footballer_id);
            data.SetupMyTeam(1);

            // May be null; in user-uniform mode a null value skips the numbered avatar so that the
            // dummy branch below runs instead.
            UserData my_data = GameStateManager.mUserData.mValue;

            UniformAvatarInfomation uniform_info = new UniformAvatarInfomation();

            if (data != null)
            {
                // With is_user_data true and no user data, nothing is built here and m_avatar
                // stays null, which sends control to the dummy branch.
                if (is_user_data && my_data == null)
                {
                    //ユーザーユニフォームならデータがない場合は表示しない
                }
                else
                {

                    int number = UNIFORM_NUMBER[(int)data.commonData.position_id];
                    if (edit_number != -1)
                    {
                        number = edit_number;
                    }

                    if (!m_is_field_player)
                    {
                        if (is_user_data)
                        {
                            uniform_info.CopyFrom(my_data.keeper_uniform);
                        }
                        // Textures are loaded after the user uniform is copied so that guild
                        // overrides are applied on top of the saved uniform.
                        m_bodyTextures = LoadGuildUniformTextureCommon(uniform_info, false, field_guild_uniform, keeper_guild_uniform);
                        m_avatar = createFieldPlayerAvatar(number, data.commonData, uniform_info, m_bodyTextures);
                        m_avatar.name = data.commonData.name;

                        // The tag and component set here are set again by the shared block below;
                        // there GetComponent finds the component added here, so no second copy is
                        // attached.
                        m_avatar.gameObject.tag = "Goal Keeper";
                        var goalkeeper = m_avatar.gameObject.GetComponent<GoalKeeper>();
                        if (goalkeeper == null)
                        {
                            goalkeeper = m_avatar.gameObject.AddComponent<GoalKeeper>();
                        }
                        setGoalKeeperParameter(goalkeeper, data.commonData);
                        m_player = goalkeeper;
                    }
                    else
                    {
                        if (is_user_data)
                        {
                            uniform_info.CopyFrom(my_data.field_uniform);
                        }
                        m_bodyTextures = LoadGuildUniformTextureCommon(uniform_info, true, field_guild_uniform, keeper_guild_uniform);
                        m_avatar = createFieldPlayerAvatar(number, data.commonData, uniform_info, m_bodyTextures);
                        m_avatar.name = data.commonData.name;
                        //キーパー以外..
                        m_avatar.gameObject.tag = "Field Player";
                        var fieldplayer = m_avatar.gameObject.GetComponent<FieldPlayer>();
                        if (fieldplayer == null)
                        {
                            fieldplayer = m_avatar.gameObject.AddComponent<FieldPlayer>();
                        }
                        setFieldPlayerParameter(fieldplayer, data.commonData);
                        m_player = fieldplayer;
                    }
                }
            }

            //ダミークラス
            if (m_avatar == null)
            {
                // On the dummy path the uniform was never copied from user data, so player_type is
                // set explicitly (0 for field players, PlayerAvatarType.GoalKeeper for keepers)
                // and textures are loaded here because none were loaded earlier.
                uniform_info.player_type = m_is_field_player ? 0 : PlayerAvatarType.GoalKeeper;
                m_bodyTextures = LoadGuildUniformTextureCommon(uniform_info, m_is_field_player, field_guild_uniform, keeper_guild_uniform);
                m_avatar = createDummyPlayer(uniform_info, m_bodyTextures);
                m_avatar.name = "DummyPlayer";
            }

            //已下 コマンドシステム用のスクリプトか
            if (!m_is_field_player)
            {
                //キーパーなら,
                m_avatar.gameObject.tag = "Goal Keeper";
                var goalkeeper = m_avatar.gameObject.GetComponent<GoalKeeper>();
                if (goalkeeper == null)
                {
                    goalkeeper = m_avatar.gameObject.AddComponent<GoalKeeper>();
                }
                // data.commonData is read even when the dummy was shown, so the keeper parameters
                // still describe this footballer.
                setGoalKeeperParameter(goalkeeper, data.commonData);
                m_player = goalkeeper;
            }
            else
            {
                //キーパー以外..
                m_avatar.gameObject.tag = "Field Player";
                var fieldplayer = m_avatar.gameObject.GetComponent<FieldPlayer>();
                if (fieldplayer == null)
                {
                    fieldplayer = m_avatar.gameObject.AddComponent<FieldPlayer>();
                }
                setFieldPlayerParameter(fieldplayer, data.commonData);
                m_player = fieldplayer;
            }

            //Common
            setPlayerCommon();
        }

        /// <summary>
        /// Re-skins the current avatar in place with the user's saved uniform for its role, with
        /// guild overrides applied; it returns at once when no avatar has been built yet.
        /// </summary>
        public void UpdateUniform(FieldGuildUniformItems field_guild_uniform = null, KeeperGuildUniformItems keeper_guild_uniform = null)
        {
            if (m_footballer_id == -1)
                return;
            if (m_avatar == null)
                return;

            // The avatar stays inactive while its uniform and textures are swapped and the
            // Animator rebound, and is reactivated at the end.
            m_avatar.gameObject.SetActive(false);

            OwnedFootballerData data = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, m_footballer_id);
            data.SetupMyTeam(1);

            UserData my_data = GameStateManager.mUserData.mValue;

            UniformAvatarInfomation uniform_info = new UniformAvatarInfomation();

            if (data != null)
            {
                // Without user data, uniform_info stays a fresh default and m_bodyTextures keeps
                // the previous atlas, and both are still passed to the avatar below.
                if (my_data != null)
                {
                    if (!m_is_field_player)
                    {
                        // This takes a copy of the user data's uniform, so the guild item ids that
                        // LoadGuildUniformTextureCommon writes into it stay out of the user data.
                        uniform_info.CopyFrom(my_data.keeper_uniform);
                        m_bodyTextures = LoadGuildUniformTextureCommon(uniform_info, false, field_guild_uniform, keeper_guild_uniform);
                    }
                    else if (m_is_field_player)
                    {
                        uniform_info.CopyFrom(my_data.field_uniform);
                        m_bodyTextures = LoadGuildUniformTextureCommon(uniform_info, true, field_guild_uniform, keeper_guild_uniform);
                    }
                }
            }

            m_avatar.UpdateUniform(uniform_info, m_bodyTextures);
            Animator anim = gameObject.GetComponent<Animator>();
            // Rebind makes the Animator on this object rebuild its bindings against the updated
            // avatar hierarchy.
            anim.Rebind();

            m_avatar.gameObject.SetActive(true);

        }

        /// <summary>
        /// Returns the component set by the last Init, or null if Init has not run.
        /// </summary>
        public Player GetPlayer()
        {
            return m_player;
        }
        //フィールド選手のアバターを生成していきます
        private PlayerAvatar.AvatarController createFieldPlayerAvatar(int index, CommonFootballerData pData, UniformAvatarInfomation uData, Color32[] _bodyTextures)
        {
            // Parents the new avatar to this transform with isGenerate false; the mesh is
            // generated later in setPlayerCommon.
            return createAvatarCommon(index, pData.GetPersonAvatarInfomation(), uData, _bodyTextures, transform, false);
        }


        //アバター情報・Transform情報を受け取り 各アバターを作成します。
        private PlayerAvatar.AvatarController createAvatarCommon(int index, PersonAvatarInfomation person, UniformAvatarInfomation uData, Color32[] _bodyTextures, Transform parent, bool isGenerate = true)
        {
            // Packs number, person and uniform into a PlayerAvatarInfomation, wraps it together
            // with the body atlas in an AvatarInfomation, and lets AvatarController.Create build
            // the object.
            PlayerAvatarInfomation pa = null;
            pa = new PlayerAvatarInfomation();
            pa.number = index;
            pa.person = person;
            pa.uniform = uData;

            PlayerAvatar.AvatarInfomation ai = null;
            ai = new PlayerAvatar.AvatarInfomation();
            ai.SetInfomation(pa, _bodyTextures);

            PlayerAvatar.AvatarController ac = PlayerAvatar.AvatarController.Create(ai, isGenerate);
            // SetParent keeps the world position here, so setPlayerCommon resets local position,
            // rotation and scale afterwards.
            ac.transform.SetParent(parent);

            return ac;
        }

        //指定したユニフォーム情報を元にテクスチャを書き換える
        public Color32[] LoadGuildUniformTextureCommon(UniformAvatarInfomation uniform, bool isFieldPlayer
            , FieldGuildUniformItems field_guild_uniform = null, KeeperGuildUniformItems keeper_guild_uniform = null
            , bool isAway = false)
        {
            // Five slots for AtlasBodyTex, filled by part: 0 pants, 1 shirt, 2 socks, 3 shoes, 4
            // gloves. A slot stays null when its part resolves no texture. The method also writes
            // guild item ids and colours into the uniform passed in.
            var texs = new Texture[5];
            int itemID = -1;
            int guild_item_ID = 0;
            int keeperItem = -1;
            int keeperGuildItem = 0;
            int id = -1;

            ItemData data = null;
            GuildItemsData guild_data = null;

            if (uniform != null)
            {
                // Only i from 1 to 5 selects a part; for i 0 and 6, id and both item ids stay -1,
                // so the load step at the end of the loop skips them.
                for (int i = 0; i < 7; i++)
                {
                    // Every id is reset at the top of each pass so that a part never inherits the
                    // item or guild id of the part before it.
                    itemID = -1;
                    guild_item_ID = 0;
                    keeperItem = -1;
                    keeperGuildItem = 0;
                    id = -1;
                    data = null;
                    guild_data = null;

                    if (i == 1)
                    {
                        // An away match replaces a field player's shirt with
                        // AWAY_UNIFORM_FIELD_SHIRT, but a guild shirt still wins because a nonzero
                        // guild id selects the guild texture.
                        if (isFieldPlayer)
                        {
                            itemID = uniform.shirt_id;
                            if(isAway)
                            {
                                itemID = AvatarDefine.AWAY_UNIFORM_FIELD_SHIRT;
                            }
                           
                            if ( field_guild_uniform != null)
                            {
                                guild_item_ID = field_guild_uniform.shirt_guild_item_id;
                                guild_data = GuildItemsDataManager.Get( guild_item_ID);
                                if( guild_data != null)
                                {
                                    // Puts the guild item id and its shirt colour into the uniform
                                    // so that the avatar built from it matches the guild texture.
                                    uniform.shirt_id = guild_item_ID;
                                    uniform.shirt_color_id = guild_data.avatar_shirt_color_id;
                                }
                            }
                        }
                        else
                        {
                            keeperItem = uniform.shirt_id;
                            if (keeper_guild_uniform != null)
                            {
                                keeperGuildItem = keeper_guild_uniform.shirt_guild_item_id;
                                guild_data = GuildItemsDataManager.Get(keeperGuildItem);
                                if (guild_data != null)
                                {
                                    uniform.shirt_id = keeperGuildItem;
                                    uniform.shirt_color_id = guild_data.avatar_shirt_color_id;
                                }
                            }
                        }                       
                        // id is the texs slot for this part; here the shirt goes to slot 1, and
                        // pants (i 2) go to slot 0.
                        id = 1;
                    }
                    else if (i == 2)
                    {
                        if (isFieldPlayer)
                        {
                            itemID = uniform.pants_id;
                            if(isAway)
                            {
                                itemID = AvatarDefine.AWAY_UNIFORM_PANTS;
                            }

                            if (field_guild_uniform != null)
                            {
                                guild_item_ID = field_guild_uniform.pants_guild_item_id;
                                guild_data = GuildItemsDataManager.Get(guild_item_ID);
                                if (guild_data != null)
                                {
                                    uniform.pants_id = guild_item_ID;
                                    uniform.pants_color_id = guild_data.avatar_pants_color_id;
                                }
                            }
                        }
                        else
                        {
                            keeperItem = uniform.pants_id;
                            if (keeper_guild_uniform != null)
                            {
                                keeperGuildItem = keeper_guild_uniform.pants_guild_item_id;
                                guild_data = GuildItemsDataManager.Get(keeperGuildItem);
                                if (guild_data != null)
                                {
                                    uniform.pants_id = keeperGuildItem;
                                    uniform.pants_color_id = guild_data.avatar_pants_color_id;
                                }
                            }
                        }
                        id = 0;
                    }
                    else if (i == 3)
                    {
                        if (isFieldPlayer)
                        {
                            itemID = uniform.socks_id;
                            if (field_guild_uniform != null)
                            {
                                guild_item_ID = field_guild_uniform.socks_guild_item_id;
                                guild_data = GuildItemsDataManager.Get(guild_item_ID);
                                if (guild_data != null)
                                {
                                    uniform.socks_id = guild_item_ID;
                                    uniform.socks_color_id = guild_data.avatar_socks_color_id;
                                }
                            }
                        }
                        else
                        {
                            keeperItem = uniform.socks_id;
                            if (keeper_guild_uniform != null)
                            {
                                keeperGuildItem = keeper_guild_uniform.socks_guild_item_id;
                                guild_data = GuildItemsDataManager.Get(keeperGuildItem);
                                if (guild_data != null)
                                {
                                    uniform.socks_id = keeperGuildItem;
                                    uniform.socks_color_id = guild_data.avatar_socks_color_id;
                                }
                            }
                        }
                        id = 2;
                    }
                    else if (i == 4)
                    {
                        // Shoes take no guild override, so they always load from the base item
                        // when its id is 0 or more.
                        if (isFieldPlayer)
                        {
                            itemID = uniform.shoes_id;
                        }
                        else
                        {
                            keeperItem = uniform.shoes_id;
                        }
                        id = 3;
                    }
                    else if (i == 5)
                    {
                        // Gloves are read only for keepers; for field players itemID stays -1 and
                        // slot 4 remains null.
                        if (!isFieldPlayer)
                        {
                            keeperItem = uniform.gloves_id;
                        }
                        id = 4;
                    }

                    // A part loads only when its base item id is 0 or more. A nonzero guild id
                    // selects GuildItemsDataManager, and ItemDataManager is used only when the
                    // guild id is 0. Example: shirt_id 12 with no guild shirt loads item 12's
                    // texture into slot 1.
                    if (isFieldPlayer)
                    {
                        if (itemID >= 0 )
                        {
                            if( guild_item_ID != 0)
                            {
                                guild_data = GuildItemsDataManager.Get(guild_item_ID);
                                if( guild_data != null)
                                {
                                    texs[id] = guild_data.LoadTexture();
                                }
                            }
                            else
                            {
                                data = ItemDataManager.Get(itemID);
                                if (data != null)
                                {
                                    texs[id] = data.LoadTexture();
                                }
                            }
                        }
                    }
                    else
                    {
                        if (keeperItem >= 0)
                        {
                            if (keeperGuildItem != 0)
                            {
                                guild_data = GuildItemsDataManager.Get(keeperGuildItem);
                                if (guild_data != null)
                                {
                                    texs[id] = guild_data.LoadTexture();
                                }
                            }
                            else
                            {
                                data = ItemDataManager.Get(keeperItem);
                                if (data != null)
                                {
                                    texs[id] = data.LoadTexture();
                                }
                            }
                        }
                    }
                }
            }

            // The five slots go to GameStateManager.AtlasBodyTex, and its Color32[] result becomes
            // the avatar's body texture.
            return GameStateManager.AtlasBodyTex(texs);
        }

        //fieldplayerの射撃.etcの能力をセットしていきます
        private void setFieldPlayerParameter(FieldPlayer player, CommonFootballerData data)
        {
            // Copies the footballer's master values onto the FieldPlayer, overwriting every field
            // on each call, including on a reused component.
            player.mName = data.name;
            player.mPlayingYear = data.playing_year;
            player.mPositionCategory = (int)data.position_id;
            player.mShotPower= data.ability_kick_power;
            player.mShotAccuracy= data.ability_kick_accuracy;
            player.mHeader= data.ability_heading;
            player.mAgility = data.ability_finish;
            player.mAssist= data.ability_assist;
            player.mControl= data.ability_control;
            player.mDefense= data.ability_deffense;
            player.mSpeed= data.ability_speed;
            player.mToughness= data.ability_toughness;
            player.mStamina= data.ability_stamina;
            player.mVision= data.ability_vision;
            player.mTackle = data.ability_tackle;

            // Position aptitudes are copied for indices 0 to 17 from GetPositionBonus, so
            // mAptitude must hold at least 18 entries.
            for (int i = 0; i < 18; i++)
            {
                player.mAptitude[i] = data.GetPositionBonus(i);
            }

            setSkill(player, data.skill_id1, data.skill_id2, data.skill_id3, data.setplay_skill_id);

            // The RarityDataManager result is used without a null check, so data.rarity_id must
            // resolve to a rarity entry.
            RarityData rarityData = RarityDataManager.Get(data.rarity_id);
            player.mRarityCount = rarityData.id;
            player.mRarityType = data.other_pc_footballers_specialty_id;
            player.mNationalityID = data.nationality_id;
            player.mFootballerType = OwnedFootballerType.Pc;
            // The PC footballer id is m_footballer_id, the same id the footballer data was built
            // from.
            player.m_PcFootballerID = m_footballer_id;
        }

        //キーパーの能力 をセッティング
        private void setGoalKeeperParameter(GoalKeeper player, CommonFootballerData data)
        {
            // Same common fields as the field player, then keeper abilities in place of the field
            // abilities, and the same skill and rarity steps.
            player.mName = data.name;
            player.mPlayingYear = data.playing_year;
            player.mPositionCategory = (int)data.position_id;

            player.mJump = data.ability_jump;
            player.mSaving = data.ability_saving;
            player.mToughness = data.ability_toughness;
            player.mPositioning= data.ability_positioning;
            player.mReaction = data.ability_reaction;
            player.mCoarching = data.ability_coaching;

            setSkill(player, data.skill_id1, data.skill_id2, data.skill_id3, data.setplay_skill_id);

            RarityData rarityData = RarityDataManager.Get(data.rarity_id);
            player.mRarityCount = rarityData.id;
            player.mRarityType = data.other_pc_footballers_specialty_id;
            player.mNationalityID = data.nationality_id;
            player.mFootballerType = OwnedFootballerType.Pc;
            player.m_PcFootballerID = m_footballer_id;
        }

        private void setSkill(Player player, int skill_id1, int skill_id2, int skill_id3, int setplay_skill)
        {

            // Slots 0 to 2 hold the three regular skills and slot 3 the set-play skill; an id of 0
            // or less leaves that slot as it was.
            if (skill_id1 > 0)
            {
                copySkillData(0, player, skill_id1);
            }

            if (skill_id2 > 0)
            {
                copySkillData(1, player, skill_id2);
            }

            if (skill_id3 > 0)
            {
                copySkillData(2, player, skill_id3);
            }

            if (setplay_skill > 0)
            {
                copySkillData(3, player, setplay_skill);
            }
        }

        private void copySkillData(int index, Player player, int skillID)
        {
            // An id unknown to SkillDataManager leaves the slot unchanged; otherwise the row gets
            // skill id, level and skill logic id in columns 0 to 2.
            SkillData skillData = SkillDataManager.Get(skillID);
            if (skillData == null)
            {
                return;
            }
            player.mOwnedSkill[index, 0] = skillData.skill_id;
            player.mOwnedSkill[index, 1] = skillData.level;
            player.mOwnedSkill[index, 2] = skillData.skill_logic_id;
        }

        //指定したユニフォーム情報を元にモデルを作る
        private PlayerAvatar.AvatarController createDummyPlayer(UniformAvatarInfomation uniform, Color32[] uniformImage)
        {
            var avatar = PlayerAvatar.AvatarController.CreateDummy(uniform, uniformImage);
            // worldPositionStays false places the dummy relative to this transform at once.
            avatar.transform.SetParent(transform, false);

            return avatar;
        }

        private void setPlayerCommon()
        {
            if (m_avatar != null)
            {
                // Generate(false) runs only when the avatar reports IsClean.
                if (m_avatar.IsClean())
                {
                    m_avatar.Generate(false);
                }

                Transform tra = m_avatar.gameObject.transform;
                // Resets the avatar to this object's origin with no rotation and unit scale,
                // whatever transform it had when it was parented.
                tra.localPosition = new Vector3(0, 0, 0);
                tra.localRotation = Quaternion.identity;
                tra.localScale = new Vector3(1, 1, 1);

                if (!string.IsNullOrEmpty(eAnimationName))
                {
                    AssetBundle assetBundle = null;
                    // The bundle is loaded only when eAssetName is set and AssetBundleLoader finds
                    // it locally; otherwise the controller step is skipped.
                    if (!string.IsNullOrEmpty(eAssetName) && AssetBundleLoader.mInstance.IsExistFile(eAssetName))
                    {
                        assetBundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(eAssetName);
                    }

                    if (assetBundle != null)
                    {
                        RuntimeAnimatorController animatorController;
                        animatorController = assetBundle.LoadAsset(eAnimationName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;

                        // The controller is applied only when the asset was found as a
                        // RuntimeAnimatorController and eAnimator is assigned, and Rebind makes it
                        // take effect.
                        if (animatorController != null && eAnimator != null)
                        {
                            eAnimator.runtimeAnimatorController = animatorController;
                            eAnimator.Rebind();

                        }
                    }

                    assetBundle = null;

                }

                Animator anim = gameObject.GetComponent<Animator>();
                // The Animator on this object is rebound last so that it binds against the avatar
                // as generated and positioned above.
                anim.Rebind();
            }
        }
    }
}
