/*
 * Drives the cup announcement window at login. Init picks a guild cup if the user is in a guild
 * and a guild cup period is held for their division. Failing that, it picks a national cup if any
 * entered cup is a schedule or regulation type and cups are not locked. It then shows the matching
 * language title texture on every title image. OnEnable plays a jingle and saves that the notice
 * was shown. Update turns the animation material on once no fade is running, and Exit stops the
 * jingle and hides the material again.
 */
using UnityEngine;

namespace Login
{
	//==============================================================================
	/**
	 * カップ告知ウィンドウ.
	 */
	public class CupWindow : MonoBehaviour
	{
		//------------------------------------------------------------------------------
		public enum CUP
		{
			NON = 0,	// なし
			GUILD,		// ギルドカップ
			NATIONAL,	// 大会
			CHALLENGE,	// 挑戦
			NUM,		// 数
		}

		/// <summary>
		/// Indexed by CUP value; the null entry for NON makes Init hide the titles. Init never
		/// selects CHALLENGE, so its entry is not reached through Init.
		/// </summary>
		private readonly string[] TITLE_TEXTURE_NAME = new string[]
		{
			null,
			"HoldingTitle02",
			"HoldingTitle01",
			"HoldingTitle00"
		}; 

		// ログイン本体
		public LoginBonusScene eLoginBonusScene;
		// アニメーションマテリアル
		public GameObject eAnimationMaterial;
		// タイトル画像
		public UnityEngine.UI.RawImage[] eImageTitle;

		private CUP m_cup;

		private void OnApplicationQuit()
		{
			Destroy(this);
		}

		/// <summary>
		/// The notice flag is saved each time the window becomes active; the animation material
		/// starts hidden and Update turns it on.
		/// </summary>
		private void OnEnable()
		{
			if (null != eAnimationMaterial) {eAnimationMaterial.SetActive(false);}
			Sound.Play(Sound.JINGLE.ID_002);

            SaveDataManager.Data.m_LoginCupNotice = true;
            SaveDataManager.Save();
        }

		//終了
		public void Exit()
		{
			Sound.StopJingle();

			if (null != eAnimationMaterial) {eAnimationMaterial.SetActive(false);}
		}

		//------------------------------------------------------------------------------
		/**
		 * 更新.
		 */
		private void Update()
		{
			if (Fader.IsInstance && Fader.Instance.IsFade())
			{
				return;
			}
			// Waits while a fader exists and is fading, so the animation only starts once the
			// screen is visible.
			if (null != eAnimationMaterial) {eAnimationMaterial.SetActive(true);}
		}

		//------------------------------------------------------------------------------
		/**
		 * 初期化
		 */
		public void Init()
		{
			// The guild cup is checked first, so it wins when both a guild cup and a national cup
			// apply.
			if (IsGuildCupNotice())
			{
				m_cup = CUP.GUILD;
			}
			else if (IsCupNotice())
			{
				m_cup = CUP.NATIONAL;
			}
			else
			{
				m_cup = CUP.NON;
			}

			//画像設定
			if(string.IsNullOrEmpty(TITLE_TEXTURE_NAME[(int)m_cup]))
			{
				if(null != eImageTitle)
				{
					for(int i = 0; i < eImageTitle.Length; ++i)
					{
						if(null != eImageTitle[i])
						{
							eImageTitle[i].gameObject.SetActive(false);
						}
					}
				}
			}
			else
			{
				// If the texture fails to load, the images are still shown with whatever texture
				// they already had.
				Texture texture = LoginBonusScene.LoadLanguageTexture(TITLE_TEXTURE_NAME[(int)m_cup]);
				if(null != eImageTitle)
				{
					for(int i = 0; i < eImageTitle.Length; ++i)
					{
						if(null != eImageTitle[i])
						{
							if (null != texture)
							{
							    eImageTitle[i].texture = texture;
							}
							eImageTitle[i].gameObject.SetActive(true);
						}
					}
				}
			}
		}

		//------------------------------------------------------------------------------
		/**
		 * クリア
		 */
		public void Clear()
		{
			if (null != eImageTitle)
			{
				for(int i = 0; i < eImageTitle.Length; ++i)
				{
					if(null != eImageTitle[i])
					{
						eImageTitle[i].texture = null;
						Destroy(eImageTitle[i].gameObject);
					}
					// After Clear the array is null, so a later Init skips every title image.
					eImageTitle[i] = null;
				}
				eImageTitle = null;
			}
		}

		//------------------------------------------------------------------------------
		/**
		 * ギルドカップ告知判定
		 */
		public bool IsGuildCupNotice()
		{
			// Requires membership in a guild (guild_id not 0) and a held guild cup period for the
			// user's division.
			if (GameStateManager.mUserData.mValue.guild_id != 0 &&
				GuildCupSchedulesDataManager.GetHeldPeriodData(GameStateManager.mUserData.mValue.division_id) != null)
			{
				return true;
			}
			return false;
		}

		//------------------------------------------------------------------------------
		/**
		 * カップ告知判定
		 */
		public bool IsCupNotice()
		{
			// A locked cup state suppresses the notice before the entry list is read.
			if(BelleVoUtility.IsLockedCup())
			{
				return false;
			}

			if (LoginBonusScene.mEntryCups != null)
			{
				for (int i = 0; i < LoginBonusScene.mEntryCups.Count; i++)
				{
					CurrentCup cup = LoginBonusScene.mEntryCups[i];
					if (cup != null)
					{
						// Only schedule and regulation cups count; CHALLENGE is checked separately.
						if ((CupType)cup.cup_type == CupType.SCHEDULE || 
							(CupType)cup.cup_type == CupType.REGULATION)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		//------------------------------------------------------------------------------
		/**
		 * チャレンジカップ告知判定
		 */
		public bool IsChallengeCupNotice()
		{
			if(BelleVoUtility.IsLockedCup())
			{
				return false;
			}

			if (LoginBonusScene.mEntryCups != null)
			{
				for (int i = 0; i < LoginBonusScene.mEntryCups.Count; i++)
				{
					CurrentCup cup = LoginBonusScene.mEntryCups[i];
					if (cup != null)
					{
						if ((CupType)cup.cup_type == CupType.CHALLENGE)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		//------------------------------------------------------------------------------
		/**
		 * カップ告知判定
		 */
		public bool IsNotice()
		{
			// The challenge cup check is not part of this result.
			if (IsGuildCupNotice() || IsCupNotice())
			{
				return true;
			}
			return false;
		}
	}
}  // namespace Login
