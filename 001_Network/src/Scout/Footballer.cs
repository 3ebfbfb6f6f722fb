/*
 * Builds and shows a 3D footballer avatar for the scout screens from a footballer id. Init makes
 * level-1 footballer data. It picks the user's keeper or field uniform and applies any shoe or
 * number overrides. It then creates the avatar, or a dummy if that fails, and attaches a
 * GoalKeeper or FieldPlayer component filled with the footballer's stats. setPlayerCommon runs
 * last: it generates the avatar if needed, resets its local transform, and loads an animator
 * controller from an asset bundle. CopyAvatar clones an existing avatar instead, and
 * SetActive(false) destroys the avatar and clears the animator.
 */
using UnityEngine;
using PlayerAvatar;
using Newtonsoft.Json.Linq;

namespace Scout
{
	/// <summary>
	/// 表示する.
	/// </summary>
	[UnityEngine.RequireComponent(typeof(UnityEngine.Animator))]
	public class Footballer : ScoutBase
	{
		/// <summary>
		/// ユニホームのレアリティに対しての靴IDの配列.
		/// </summary>
		private static readonly int[]	UNIFORM_SHOES_ITEM_ID =
		{
			131, // 通常(2017年取りあえず仮).
			132, // レア(2017年取りあえず仮).
			133, // スペシャル(2017年取りあえず仮).
		};

		/// <summary>
		/// ポジションに対しての背番号の配列.
		/// </summary>
		private static readonly int[]	UNIFORM_NUMBER =
		{
			1,
			10,
			10,
			10,
			10,
		};

		/// <summary>
		/// シューズのテクスチャの塗りポジション.
		/// </summary>
		public enum SHOES_TEX
		{
			/// <summary>
			/// Each value before NUM is cast to an index into UNIFORM_SHOES_ITEM_ID when Init runs
			/// with rarity_shoes true, so NORMAL selects the first entry and SPECIAL the third.
			/// </summary>
			NORMAL,
			RARE,
			SPECIAL,

			/// <summary>
			/// NUM equals the count of real values (3), matching the three-entry shoe table, so it
			/// is not a usable shoes argument.
			/// </summary>
			NUM,
		};

		// anim
		public string			eAnimationName;
		/// <summary>
		/// setPlayerCommon assigns the controller loaded from the bundle here, and SetActive(false)
		/// removes it again.
		/// </summary>
		public Animator			eAnimator;
		/// <summary>
		/// Bundle tried first for the animator controller; when empty or not found by the loader,
		/// the default scout animator bundle is used.
		/// </summary>
		public string			eAssetName;

		/// <summary>
		/// Kept between calls, so Init with index -1 rebuilds the same footballer.
		/// </summary>
		private int				m_footballer_id;		// 選手ID.
		/// <summary>
		/// Owned by this component: destroyed before every rebuild in Init and CopyAvatar and on
		/// SetActive(false).
		/// </summary>
		private AvatarController	m_avatar;				// アバター.
		/// <summary>
		/// Player component on the avatar's GameObject; null before Init and after hiding.
		/// </summary>
		private Player			m_player;				// Player.

		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="index">選手ID.</param>
		/// <param name="rarity_shoes">選手IDからレアリティを基に靴を変更する.</param>
		/// <param name="_number">背番号.</param>
		public void Init(int index = -1, bool rarity_shoes = false, int _number = 0, UniformItemSet uniform_set = null, SHOES_TEX shoes = SHOES_TEX.NORMAL, bool isAsync = false, int body_size = -1)
		{
			// Colour data for the uniform texture; built per branch and handed by ref into avatar
			// creation or the dummy.
			Color32[] tmp_sports_goods_tex = null;

			// -1 keeps the previous id, so Init() with defaults re-creates the current footballer.
			if(index != -1)
			{
				m_footballer_id	= index;
			}

			// 作り直す前に前回のアバターを削除する
			if(m_avatar != null)
			{
				// The avatar's data is cleaned before its GameObject is destroyed, and the field
				// is nulled so the fallback check below sees no avatar.
				m_avatar.CleanAvatar();
				Destroy(m_avatar.gameObject);
				m_avatar = null;
			}
			m_player		= null;

			// サーバー情報からの選手データを保持.
			OwnedFootballerData fp = new OwnedFootballerData(0L, 0, OwnedFootballerType.Pc, m_footballer_id);
			if(fp!=null)
			{
				// Fills the data at LEVEL_1, matching the mCurrentLevel of 1 written by the
				// parameter setters.
				fp.SetupMyTeam(OwnedFootballerData.LEVEL_1);
			}

			// ユーザー情報.
			UserData user_data = GameStateManager.mUserData.mValue;
			// ユーザーのユニホーム情報.
			UniformAvatarInfomation uData = new UniformAvatarInfomation();
			
			// 初期値はフィールド.
			bool isField = true;

			// プレイヤー情報と、ユーザー情報があるとき.
			if(fp!=null && fp.commonData!=null && user_data!=null)
			{
				UniformAvatarInfomation tmp_uniform;
				UniformItemSet tmp_uniform_item;
				// Position id 4 is treated as keeper throughout this class: uniform, texture,
				// component and tag.
				if((int)fp.commonData.position_id == 4)
				{
					tmp_uniform = user_data.keeper_uniform;
					tmp_uniform_item = user_data.keeper_uniform_items;
				}
				else
				{
					tmp_uniform = user_data.field_uniform;
					tmp_uniform_item = user_data.field_uniform_items;
				}
				// uData is filled from the chosen stored uniform, and later overrides (items,
				// shoes) are applied to uData.
				uData.CopyFrom(tmp_uniform);

				// 引数から渡されたunitem.
				if(uniform_set != null)
				{
					// An explicit item set replaces the user's stored item set for this display.
					uData.SetItem(uniform_set);
				}
				else
				{
					uData.SetItem(tmp_uniform_item);
				}

				// シューズのレアリティが有効なら設定する.
				if(rarity_shoes)
				{
					// Example: shoes SPECIAL is 2, so the third shoe id is used.
					int num = (int)shoes;
					int tmp_shoes_id = Footballer.UNIFORM_SHOES_ITEM_ID[num];
					uData.shoes_id = tmp_shoes_id;
				}

				// 引数で渡された番号がMAXの1~9人まで閉じ込める.
				int tmp_number = Footballer.UNIFORM_NUMBER[(int)fp.commonData.position_id];

				// The default number comes from UNIFORM_NUMBER indexed by position id; _number 7
				// replaces it when AvatarDefine.UNIFORM_NUMBER_MAX is at least 7, while 0 or a
				// negative value keeps the table number.
				if(_number > 0 && _number <= AvatarDefine.UNIFORM_NUMBER_MAX)
				{
					tmp_number = _number;
				}
				
				// キーパー
				if((int)fp.commonData.position_id == 4)
				{
					// isField false later selects the keeper texture for a fallback dummy and the
					// GoalKeeper component.
					isField = false;
					// テクスチャ作り直す.
					tmp_sports_goods_tex = TeamManager.FastCreateUserUniformTexture(uData.ToItemSet(), false);

					// 体サイズ.
					PersonAvatarInfomation pData = fp.commonData.GetPersonAvatarInfomation(); 
					if (body_size >= 0) pData.body_size = (int)body_size;
					// isGenerate false creates the avatar without generating it; setPlayerCommon
					// calls Generate later when the avatar is still clean.
					m_avatar			= createAvatarCommon(tmp_number, pData, ref uData, ref tmp_sports_goods_tex, transform, false, isAsync);
					if(m_avatar!=null)
					{
						m_avatar.name		= fp.commonData.name;
					}
				}
				// フィールド
				else
				{
					isField = true;
					tmp_sports_goods_tex = TeamManager.FastCreateUserUniformTexture(uData.ToItemSet(), true);

					// 体サイズ.
					PersonAvatarInfomation pData = fp.commonData.GetPersonAvatarInfomation(); 
					if (body_size >= 0) pData.body_size = (int)body_size;
					m_avatar			= createAvatarCommon(tmp_number, pData, ref uData, ref tmp_sports_goods_tex, transform, false, isAsync);
					if(m_avatar!=null)
					{
						m_avatar.name		= fp.commonData.name;
					}
				}
			}
			// プレイヤー情報がない　かつ　ユニホーム情報がある場合はユニホーム情報から
			else if( uniform_set != null )
			{
				// Without footballer data no avatar is made here, so the dummy below is built from
				// this uniform.
				uData.SetItem(uniform_set);
			}
			
			// 作り直しエラー・読み込みエラーの場合ユーザーデータから作り直す.
			if(m_avatar == null)
			{
				// Reached when footballer or user data was missing or creation returned null;
				// isField stays true unless the keeper branch ran.
				tmp_sports_goods_tex = TeamManager.FastCreateUserUniformTexture(uData.ToItemSet(), isField);
				m_avatar = AvatarController.CreateDummy(uData, tmp_sports_goods_tex);
				// false keeps the dummy's local position, rotation and scale relative to this
				// object.
				m_avatar.transform.SetParent(transform, false);
				m_avatar.name = "DummyPlayer";
			}

			// GoalKeeperのコンポーネントを付けて設定する.
			if(!isField)
			{
				m_avatar.gameObject.tag		= "Goal Keeper";
				// An existing component on the avatar is reused so repeated setup does not stack
				// duplicates.
				GoalKeeper script			= m_avatar.gameObject.GetComponent<GoalKeeper>();
				if(script == null)
				{
					script					= m_avatar.gameObject.AddComponent<GoalKeeper>();
				}
				setGoalKeeperParameter(ref script, ref fp);
				m_player					= script;
			}
			// FieldPlayerのコンポーネントを付けて設定する.
			else
			{
				m_avatar.gameObject.tag		= "Field Player";
				FieldPlayer script			= m_avatar.gameObject.GetComponent<FieldPlayer>();
				if(script == null)
				{
					script					= m_avatar.gameObject.AddComponent<FieldPlayer>();
				}
				setFieldPlayerParameter(ref script, ref fp);
				m_player					= script;
			}

			// アバターが出来たときその他設定.
			setPlayerCommon();

			// テクスチャ倉庫から削除.
			if(tmp_sports_goods_tex!=null)
			{
				tmp_sports_goods_tex = null;
			}

			user_data = null;
			uData = null;
			// The stats were already copied into the player component, so the footballer data's
			// parts are dropped here.
			if(fp!=null)
			{
				fp.pcData		= null;
				fp.commonData	= null;
				fp.dynamicData	= null;
				fp.levelData	= null;
				fp				= null;
			}
		}

		/// <summary>
		/// 表示設定.
		/// </summary>
		/// <param name="active"></param>
		public override void SetActive(bool active)
		{
			// Base visibility is applied first; hiding then tears down the avatar so the next Init
			// starts fresh.
			base.SetActive(active);

			// 非表示にされたとき.
			if(active == false)
			{
				// フィールドプレイヤー
				if(m_player != null)
				{
					m_player = null;
				}

				// アバター
				if(m_avatar != null)
				{
					m_avatar.CleanAvatar();
					Destroy(m_avatar.gameObject);
					m_avatar = null;
				}

				// アニメーターを止める.
				if(eAnimator != null)
				{
					// Removing the controller stops the animation; setPlayerCommon assigns it
					// again on the next build.
					eAnimator.runtimeAnimatorController = null;
				}
			}
		}

		/// <summary>
		/// プレイヤーデータを返す.
		/// </summary>
		public Player GetPlayer()
		{
			// Null before Init, after SetActive(false), or when a copied avatar carries no Player
			// component.
			return m_player;
		}

		/// <summary>
		/// アバターの生成.
		/// </summary>
		/// <param name="index">選手ID.</param>
		/// <param name="person">人情報.</param>
		/// <param name="uData">ユニホーム情報.</param>
		/// <param name="_bodyTextures">テクスチャー.</param>
		/// <param name="parent">親.</param>
		/// <param name="isGenerate">生成するかどうか.</param>
		/// <returns>生成したアバター.</returns>
		private AvatarController createAvatarCommon(
			int index, PersonAvatarInfomation person,
			ref UniformAvatarInfomation uData, ref Color32[] _bodyTextures,
			Transform parent, bool isGenerate = true,
			bool isAsync = false)
		{
			PlayerAvatarInfomation pData = null;
			pData = new PlayerAvatarInfomation();
			// Receives the shirt number chosen in Init, not a footballer id.
			pData.number	= index;
			pData.person	= person;
			pData.uniform	= uData;

			AvatarInfomation info = null;
			info = new AvatarInfomation();
			info.SetInfomation(pData, _bodyTextures);

			AvatarController c = AvatarController.Create(info, isGenerate, isAsync);
			// Parented without resetting the local transform; setPlayerCommon resets position,
			// rotation and scale afterwards.
			c.transform.SetParent(parent);
			pData = null;
			return c;
		}

		/// <summary>
		/// フィールドプレイヤーのパラメーター設定.
		/// </summary>
		/// <param name="player">処理するフィールドプレイヤー</param>
		/// <param name="data">パラメーター</param>
		private void setFieldPlayerParameter(ref FieldPlayer player, ref OwnedFootballerData data)
		{
			// Returns without changes when the component, the data or its common part is missing.
			if(player == null || data == null || data.commonData == null) return;
			player.mName				= data.commonData.name;
			player.mPlayingYear			= data.commonData.playing_year;
			player.mPositionCategory	= (int)data.commonData.position_id;
			player.mShotPower			= data.dynamicData.kick_power;
			player.mShotAccuracy		= data.dynamicData.kick_accuracy;
			player.mHeader				= data.dynamicData.heading;
			player.mAgility				= data.dynamicData.finish;
			player.mAssist				= data.dynamicData.assist;
			player.mControl				= data.dynamicData.control;
			player.mDefense				= data.dynamicData.defense;
			player.mSpeed				= data.dynamicData.speed;
			player.mToughness			= data.dynamicData.toughness;
			player.mStamina				= data.dynamicData.stamina;
			player.mVision				= data.dynamicData.vision;
			player.mTackle				= data.dynamicData.tackle;
			// Fills 18 aptitude slots from position bonuses 0 to 17, so mAptitude needs at least
			// 18 entries.
			for(int i=0; i<18; i++)
			{
				player.mAptitude[i]		= data.commonData.GetPositionBonus(i);
			}
			// Three regular skills, the set-play skill and the passive skill, the last taken from
			// the owned data rather than its common part.
			player.SetSkill(data.commonData.skill_id1, data.commonData.skill_id2, data.commonData.skill_id3, data.commonData.setplay_skill_id, data.passive_skill_id);
			player.mWeight				= data.commonData.weight;

			RarityData rarity			= RarityDataManager.Get(data.commonData.rarity_id);
			// mRarityCount is written only when the rarity record exists, and otherwise keeps its
			// previous value.
			if(rarity != null)
			{
				player.mRarityCount		= rarity.id;
				rarity					= null;
			}
			player.mRarityType			= data.commonData.other_pc_footballers_specialty_id;
			player.mNationalityID		= data.commonData.nationality_id;

			// PC type and level 1 match how Init created the data.
			player.mFootballerType		= OwnedFootballerType.Pc;
			player.m_PcFootballerID		= m_footballer_id;
			player.mCurrentLevel		= 1;
		}

		/// <summary>
		/// ゴールキーパーのパラメーター設定.
		/// </summary>
		/// <param name="player">処理するキーパー</param>
		/// <param name="data">パラメーター</param>
		private void setGoalKeeperParameter(ref GoalKeeper player, ref OwnedFootballerData data)
		{
			// Returns early when either reference is null.
			if(player == null || data == null) return;
			player.mName				= data.commonData.name;
			player.mPlayingYear			= data.commonData.playing_year;
			player.mPositionCategory	= (int)data.commonData.position_id;
			player.mJump				= data.dynamicData.jump;
			player.mSaving				= data.dynamicData.saving;
			player.mToughness			= data.dynamicData.toughness;
			player.mPositioning			= data.dynamicData.positioning;
			player.mReaction			= data.dynamicData.reaction;
			player.mCoarching			= data.dynamicData.coarching;
			player.SetSkill(data.commonData.skill_id1, data.commonData.skill_id2, data.commonData.skill_id3, data.commonData.setplay_skill_id, data.passive_skill_id);
			player.mWeight				= data.commonData.weight;

			RarityData rarity			= RarityDataManager.Get(data.commonData.rarity_id);
			if(rarity != null)
			{
				player.mRarityCount		= rarity.id;
				rarity					= null;
			}
			player.mRarityType			= data.commonData.other_pc_footballers_specialty_id;
			player.mNationalityID		= data.commonData.nationality_id;

			player.mFootballerType		= OwnedFootballerType.Pc;
			player.m_PcFootballerID		= m_footballer_id;
			player.mCurrentLevel		= 1;
		}

		/// <summary>
		/// 選手の生成時の共通処理.
		/// </summary>
		/// <param name="generate">生成するかどうか.</param>
		private void setPlayerCommon(bool generate = true)
		{
			// アバターが作られてるとき.
			if(m_avatar != null)
			{
				// アバターが作られてない上に生成要求があったら生成する.
				if(m_avatar.IsClean() && generate)
				{
					// Generates only a clean avatar and only on request; CopyAvatar passes false
					// because its clone is already built.
					m_avatar.Generate();
				}

				// 移動.
				Transform transform2				= m_avatar.gameObject.transform;
				// Places the avatar exactly on this object.
				transform2.localPosition			= new Vector3(0, 0, 0);
				transform2.localRotation			= Quaternion.identity;
				transform2.localScale				= new Vector3(1,1,1);

				// アニメーションを付けるのに設定が入ってるとき.
				if(!string.IsNullOrEmpty(eAnimationName))
				{
					string bundle_name = AssetBundleData.GetScoutAssetFileName(AssetBundleData.SCOUT.ANIMATOR);

					AssetBundle ab = null;
					// eAssetName is preferred when it is set and the loader reports the file;
					// otherwise the default scout animator bundle name is used if non-empty.
					if(string.IsNullOrEmpty(eAssetName) || !AssetBundleLoader.mInstance.IsExistFile(eAssetName))
					{
						if(!string.IsNullOrEmpty(bundle_name))
						{
							ab = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(bundle_name);
						}
					}
					else
					{
						ab = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(eAssetName);
					}

					if(ab != null)
					{
						// The controller is looked up by eAnimationName; if it is missing or
						// eAnimator is unassigned, nothing is changed.
						RuntimeAnimatorController ran_con = ab.LoadAsset(eAnimationName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
						if(ran_con != null && eAnimator != null)
						{
							eAnimator.runtimeAnimatorController = ran_con;
							eAnimator.Rebind();
						}
						ran_con = null;
					}
					ab = null;
				}

				// アニメーターを再設定.
				Animator animator = base.gameObject.GetComponent<Animator>();
				// The Animator on this object is present through RequireComponent and is rebound
				// so it picks up the newly added avatar hierarchy.
				animator.Rebind();
			}		
		}


		/// <summary>
		/// アバターを返す.
		/// </summary>
		/// <returns></returns>
		public AvatarController GetAvatar()
		{
			return m_avatar;
		}

		/// <summary>
		/// アバターのコピー.
		/// </summary>
		/// <param name="avatar"></param>
		public void CopyAvatar(AvatarController avatar)
		{
			// フィールド
			if(m_player != null)
			{
				m_player = null;
			}

			// 生成データ
			if(m_avatar != null)
			{
				m_avatar.CleanAvatar();
				Destroy(m_avatar.gameObject);
				m_avatar = null;
			}
			// Clones the given avatar and parents it, keeping its local transform, before the
			// reset in setPlayerCommon.
			m_avatar = Object.Instantiate<AvatarController>(avatar);
			m_avatar.transform.SetParent(transform, false);
			// May be null when the source avatar has no Player component.
			m_player = m_avatar.gameObject.GetComponent<Player>();
			setPlayerCommon(false);
		}

		/// <summary>
		/// プレイヤーデータの設定.
		/// </summary>
		/// <param name="owend"></param>
		public void SetPlayerParameter(ref OwnedFootballerData owend)
		{
			// m_player is read next, so it must be set whenever an avatar exists.
			if(m_avatar == null) return;

			// キーパーだったら.
			if(m_player.mPositionID == 4)
			{
				GoalKeeper tmp_script = m_avatar.gameObject.GetComponent<GoalKeeper>();
				if(tmp_script == null)
				{
					tmp_script = m_avatar.gameObject.AddComponent<GoalKeeper>();
				}
				setGoalKeeperParameter(ref tmp_script, ref owend);
				m_player = tmp_script;
				tmp_script = null;
			}
			// フィールドプレイヤーだったら.
			else if(m_player.mPositionID != 0)
			{
				FieldPlayer tmp_script = m_avatar.gameObject.GetComponent<FieldPlayer>();
				if(tmp_script == null)
				{
					tmp_script = m_avatar.gameObject.AddComponent<FieldPlayer>();
				}
				setFieldPlayerParameter(ref tmp_script, ref owend);
				m_player = tmp_script;
				tmp_script = null;
			}
		}

		/// <summary>
		/// アバターの大きさの変更.
		/// </summary>
		/// <param name="scale">デフォルトは1.0f.</param>
		public void ChangeScale(float scale = 1.0f)
		{
			if(m_avatar != null)
			{
				// Scales only the child named AvatarController.NAME_AVATAR, leaving the avatar
				// root at the unit scale set in setPlayerCommon.
				Transform tf = m_avatar.transform.Find(AvatarController.NAME_AVATAR);
				if(tf != null)
				{
					tf.localScale = new Vector3(scale, scale, scale);
				}
			}
		}
	}
}
