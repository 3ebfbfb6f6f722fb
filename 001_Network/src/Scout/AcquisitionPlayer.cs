/*
 * Plays the timed reveal of an acquired footballer: rarity stars, a flash, a repeated rarity sound
 * and then the name. OnEnable resets the timeline flags and builds a temporary OwnedFootballerData
 * from the target that Init stored, either a PC footballer or a max footballer. It fills the name,
 * nationality, position and speciality widgets, lights one star, effect, particle and flash
 * element per rarity level, and then hides every staged object. Update adds frame time to m_time
 * and crosses each threshold once, each guarded by a latch flag. The layouted callback receives
 * true when the name trigger fires and false when the panel is deactivated and cleared.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Scout
{
	public class AcquisitionPlayer : ScoutBase
	{
		public Animator eStarAnimator;

		public Image[] eImageStar;

		public Image[] eImageEffect;

		public ParticleSystem[] eImageParticle;

		public Image[] eImageFlash;

		public Animator eNameAnimator;

		public GameObject eRarityObject;

		public GameObject eRarityStarObject;

		public GameObject eRarityEffectObject;

		public GameObject eRarityParticleObject;

		public GameObject eRarityFlashObject;

		public GameObject eNameObject;

		public Text eTextName;

		public RawImage eImageNationality;

		public RawImage eImagePosition;

		public RawImage eImageSpeciality;

		/// <summary>
		/// Each timing is in seconds after enable. With the defaults, the stars appear at 1.3 s,
		/// the first rarity sound plays at 1.44 s, the name appears at 2.8 s and the flash at 3.3
		/// s.
		/// </summary>
		public float eRarityStarTiming = 1.3f;

		public float eRarityFlashTiming = 3.3f;

		public float eRaritySeTiming = 1.6f;

		public float eNameTiming = 2.8f;

		/// <summary>
		/// This is the gap between successive rarity sounds.
		/// </summary>
		public float eRaritySeMargin = 0.16f;

		private float m_deltaTime;

		private float m_time;

		private int m_targetType;

		private int m_targetValue;

		/// <summary>
		/// Holds the footballer's rarity_id, set by setRarity. It is both the number of rarity
		/// sounds played and the value compared with ScoutScene.DemoFootballerRarityThreshold to
		/// enable the extra effect.
		/// </summary>
		private int m_rarityId;

		/// <summary>
		/// Index of the next rarity sound; setRarity resets it to 0.
		/// </summary>
		private int m_raritySe;

		private bool m_starIn;

		private bool m_starFlash;

		private bool m_nameIn;

		private bool m_seCall;

		private Action<bool> mLayoutedCallback;

		private readonly Sound.SE SE_RARITY = Sound.SE.ID_033;

		private static readonly string ANIM_TRIGGER_STAR_IN = "StarIn";

		private static readonly string ANIM_TRIGGER_STAR_FLASH = "StarFlash";

		private static readonly string ANIM_TRIGGER_NAME_IN = "NameIn";

		/// <summary>
		/// The callback stays in place until it is replaced, and is invoked from Update and clear.
		/// </summary>
		public void SetLayoutedCallback(Action<bool> callback)
		{
			this.mLayoutedCallback = callback;
		}

		public void Init(int target_type, int target_value)
		{
			this.m_deltaTime = Time.deltaTime;
			this.m_time = 0f;
			this.m_targetType = target_type;
			this.m_targetValue = target_value;
			this.m_starIn = false;
			this.m_starFlash = false;
			this.m_seCall = false;
			this.m_nameIn = false;
		}

		public void Awake()
		{
			this.m_deltaTime = Time.deltaTime;
			this.m_time = 0f;
		}

		public void Update()
		{
			this.m_deltaTime = Time.deltaTime;
			this.m_time += this.m_deltaTime;
			// Each stage latches its flag, so its trigger fires once per enable even though Update
			// runs every frame.
			if (this.m_time >= this.eRarityStarTiming && !this.m_starIn)
			{
				if (this.eRarityObject != null)
				{
					this.eRarityObject.SetActive(true);
				}
				if (this.eRarityStarObject != null)
				{
					this.eRarityStarObject.SetActive(true);
				}
				// The extra rarity effect is only shown when the rarity reaches
				// DemoFootballerRarityThreshold.
				if (this.eRarityEffectObject != null && this.m_rarityId >= ScoutScene.DemoFootballerRarityThreshold)
				{
					this.eRarityEffectObject.SetActive(true);
				}
				if (this.eStarAnimator != null)
				{
					this.eStarAnimator.SetTrigger(AcquisitionPlayer.ANIM_TRIGGER_STAR_IN);
				}
				this.m_starIn = true;
			}
			else if (!this.m_starIn)
			{
				// Before the star time, the rarity objects are forced hidden every frame.
				if (this.eRarityObject != null)
				{
					this.eRarityObject.SetActive(false);
				}
				if (this.eRarityStarObject != null)
				{
					this.eRarityStarObject.SetActive(false);
				}
				if (this.eRarityEffectObject != null)
				{
					this.eRarityEffectObject.SetActive(false);
				}
			}
			if (this.m_time >= this.eRarityFlashTiming && !this.m_starFlash)
			{
				if (this.eRarityFlashObject != null)
				{
					this.eRarityFlashObject.SetActive(true);
				}
				if (this.eStarAnimator != null)
				{
					this.eStarAnimator.SetTrigger(AcquisitionPlayer.ANIM_TRIGGER_STAR_FLASH);
				}
				this.m_starFlash = true;
			}
			else if (!this.m_starFlash && this.eRarityFlashObject != null)
			{
				this.eRarityFlashObject.SetActive(false);
			}
			// At most one sound plays per frame. With rarity 3, the sounds play at 1.6 +
			// (0-1)*0.16 = 1.44 s, then 1.6 s and 1.76 s, and stop when m_raritySe reaches 3; a
			// rarity of 0 or 1 plays a single sound.
			if (!this.m_seCall)
			{
				float num = this.eRaritySeTiming + (float)(this.m_raritySe - 1) * this.eRaritySeMargin;
				if (this.m_time >= num)
				{
					Sound.Play(this.SE_RARITY);
					this.m_raritySe++;
					if (this.m_raritySe >= this.m_rarityId)
					{
						this.m_seCall = true;
					}
				}
			}
			if (this.m_time >= this.eNameTiming && !this.m_nameIn)
			{
				if (this.eNameObject != null)
				{
					this.eNameObject.SetActive(true);
				}
				if (this.eNameAnimator != null)
				{
					this.eNameAnimator.SetTrigger(AcquisitionPlayer.ANIM_TRIGGER_NAME_IN);
					// The callback is only told true when a name animator is assigned.
					if (this.mLayoutedCallback != null)
					{
						this.mLayoutedCallback(true);
					}
				}
				this.m_nameIn = true;
			}
			else if (!this.m_nameIn && this.eNameObject != null)
			{
				this.eNameObject.SetActive(false);
			}
		}

		public void OnApplicationQuit()
		{
			UnityEngine.Object.Destroy(this);
		}

		public void OnEnable()
		{
			this.m_deltaTime = Time.deltaTime;
			this.m_time = 0f;
			this.m_starIn = false;
			this.m_starFlash = false;
			this.m_nameIn = false;
			// Player info is only filled when every referenced array and info widget is assigned;
			// otherwise only the hiding below runs.
			if (this.eImageStar != null && this.eImageEffect != null && this.eImageParticle != null && this.eImageFlash != null && this.eTextName != null && this.eImageNationality != null && this.eImagePosition != null && this.eImageSpeciality != null)
			{
				if (this.m_targetType == ScoutScene.TargetTypePcFootballer)
				{
					// This transient record for the PC footballer is set up, read by
					// setPlayerInfo, and then has its data references cleared and is dropped.
					OwnedFootballerData ownedFootballerData = new OwnedFootballerData(0L, 0, OwnedFootballerType.Pc, this.m_targetValue);
					if (ownedFootballerData != null)
					{
						ownedFootballerData.SetupMyTeam(1);
						this.setPlayerInfo(ref ownedFootballerData);
						ownedFootballerData.pcData = null;
						ownedFootballerData.commonData = null;
						ownedFootballerData.dynamicData = null;
						ownedFootballerData.levelData = null;
						ownedFootballerData = null;
					}
				}
				else if (this.m_targetType == ScoutScene.TargetTypeMaxFootballer)
				{
					// For a max footballer, the record is keyed by the entry's pc_footballer_id
					// and filled from the MaxFootballerData.
					MaxFootballerData maxFootballerData = MaxFootballerDataManager.Get(this.m_targetValue);
					if (maxFootballerData != null)
					{
						OwnedFootballerData ownedFootballerData2 = new OwnedFootballerData(0L, 0, OwnedFootballerType.Pc, maxFootballerData.pc_footballer_id);
						if (ownedFootballerData2 != null)
						{
							ownedFootballerData2.SetupMaxFootballer(maxFootballerData);
							this.setPlayerInfo(ref ownedFootballerData2);
							ownedFootballerData2.pcData = null;
							ownedFootballerData2.commonData = null;
							ownedFootballerData2.dynamicData = null;
							ownedFootballerData2.levelData = null;
							ownedFootballerData2 = null;
						}
						maxFootballerData = null;
					}
				}
			}
			// Every staged object starts hidden, and Update reveals each one at its timing.
			if (this.eRarityObject != null)
			{
				this.eRarityObject.SetActive(false);
			}
			if (this.eRarityStarObject != null)
			{
				this.eRarityStarObject.SetActive(false);
			}
			if (this.eRarityEffectObject != null)
			{
				this.eRarityEffectObject.SetActive(false);
			}
			if (this.eRarityParticleObject != null)
			{
				this.eRarityParticleObject.SetActive(false);
			}
			if (this.eRarityFlashObject != null)
			{
				this.eRarityFlashObject.SetActive(false);
			}
			if (this.eNameObject != null)
			{
				this.eNameObject.SetActive(false);
			}
		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
			if (!active)
			{
				this.clear();
			}
		}

		/// <summary>
		/// Moving the timer past several thresholds fires every pending stage on the next Update,
		/// but the rarity sounds still play one per frame.
		/// </summary>
		public void SetTime(float time)
		{
			this.m_time = time;
		}

		/// <summary>
		/// Stores the rarity and restarts the sound count. With a rarity of 0 or below, or with any
		/// array missing, element visibility is left as it was.
		/// </summary>
		private void setRarity(int rarity_id)
		{
			this.m_rarityId = rarity_id;
			this.m_raritySe = 0;
			if (rarity_id > 0 && this.eImageStar != null && this.eImageEffect != null && this.eImageParticle != null && this.eImageFlash != null)
			{
				for (int i = 0; i < this.eImageStar.Length; i++)
				{
					if (this.eImageStar[i] != null)
					{
						// Indices 0 through rarity_id - 1 are shown, so rarity 3 lights three elements
						// per array.
						this.eImageStar[i].gameObject.SetActive(i < rarity_id);
					}
				}
				for (int j = 0; j < this.eImageEffect.Length; j++)
				{
					if (this.eImageEffect[j] != null)
					{
						this.eImageEffect[j].gameObject.SetActive(j < rarity_id);
					}
				}
				for (int k = 0; k < this.eImageParticle.Length; k++)
				{
					if (this.eImageParticle[k] != null)
					{
						this.eImageParticle[k].gameObject.SetActive(k < rarity_id);
					}
				}
				for (int l = 0; l < this.eImageFlash.Length; l++)
				{
					if (this.eImageFlash[l] != null)
					{
						this.eImageFlash[l].gameObject.SetActive(l < rarity_id);
					}
				}
			}
		}

		/// <summary>
		/// Reads player.commonData, which must be set. The speciality image is shown only when
		/// SetRarityShortImage returns true.
		/// </summary>
		private void setPlayerInfo(ref OwnedFootballerData player)
		{
			if (player != null)
			{
				this.setRarity(player.commonData.rarity_id);
				this.eTextName.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), new object[]
				{
					player.commonData.name,
					player.commonData.playing_year
				});
				GameCommonManager.SetNationalityImage(this.eImageNationality.gameObject, player.commonData.nationality_id, true);
				GameCommonManager.SetPositionImage(this.eImagePosition.gameObject, player.commonData.position_id);
				this.eImageSpeciality.gameObject.SetActive(GameCommonManager.SetRarityShortImage(this.eImageSpeciality.gameObject, player.commonData.other_pc_footballers_specialty_id));
			}
		}

		/// <summary>
		/// Blanks the texts and textures, hides every rarity element, and tells the layouted
		/// callback false.
		/// </summary>
		private void clear()
		{
			if (this.eTextName != null)
			{
				this.eTextName.text = string.Empty;
			}
			if (this.eImageNationality != null)
			{
				this.eImageNationality.texture = null;
			}
			if (this.eImagePosition != null)
			{
				this.eImagePosition.texture = null;
			}
			if (this.eImageSpeciality != null)
			{
				this.eImageSpeciality.texture = null;
			}
			for (int i = 0; i < this.eImageStar.Length; i++)
			{
				if (this.eImageStar[i] != null)
				{
					this.eImageStar[i].gameObject.SetActive(false);
				}
			}
			for (int j = 0; j < this.eImageEffect.Length; j++)
			{
				if (this.eImageEffect[j] != null)
				{
					this.eImageEffect[j].gameObject.SetActive(false);
				}
			}
			for (int k = 0; k < this.eImageParticle.Length; k++)
			{
				if (this.eImageParticle[k] != null)
				{
					this.eImageParticle[k].gameObject.SetActive(false);
				}
			}
			for (int l = 0; l < this.eImageFlash.Length; l++)
			{
				if (this.eImageFlash[l] != null)
				{
					this.eImageFlash[l].gameObject.SetActive(false);
				}
			}
			if (this.mLayoutedCallback != null)
			{
				this.mLayoutedCallback(false);
			}
		}
	}
}
