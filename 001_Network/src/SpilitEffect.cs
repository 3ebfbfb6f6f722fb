/*
 * Plays a timed full-screen presentation for one footballer and then removes itself. The Start
 * coroutine drives the sequence: fade in from the overlay, shrink and flash the icon, swell the
 * bloom while the fire particle and telop appear, switch the avatar to a smile, fade to black,
 * then exit. StartEffect stores the footballer data and end callback that changeFaceLook and exit
 * read later. exit is shared by the end of the sequence, any finished touch and the skip button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
	public class SpilitEffect : MonoBehaviour
	{
		public Scout.Footballer eFootballer;
		public Image eFadeImage;
		public Animator eTelopAnimator;
		public AnimationControler eTelopAnimControler;
		public GameObject eFireFarParticle;
		public GameObject eGrowParticle;
		public UnityStandardAssets.ImageEffects.BloomOptimized eBloomOptimized;
		public RawImage eSpilitIcon;
		public Camera eCamera;
		public Transform eCameraTarget;

		/// <summary>
		/// Set by StartEffect and left null if it returned early; changeFaceLook and exit both
		/// allow for that.
		/// </summary>
		PlayerAvatar.AvatarController m_avatarController;
		PcFootballerData m_pcData;
		Action m_endCallback;

		static readonly float FACE_START_DELAY;
		static readonly string TELOP_ANIM_NAME = "RaidBossIn";
		static readonly float ENTER_FADE_DURATION = 0.8f;
		static readonly float START_DELAY = 2.5f;
		static readonly float SPILIT_ICON_DURATION = 1.0f;
		static readonly float SPILIT_ICON_FADE_ALPHA = 0.3f;
		static readonly float SPILIT_ICON_FADEIN_DURATION = 0.2f;
		static readonly float SPILIT_ICON_FADEOUT_DURATION = 0.1f;
		static readonly float BLOOM_DURATION = 1.0f;
		static readonly float BLOOM_INTENSITY_MAX = 1.0f;
		static readonly float EXIT_FADE_DURATION = 0.3f;
		static readonly float FADEOUT_TO_EXIT_DELAY = 0.4f;
		static readonly float FACE_LOOK_ANIM_DURATION = 0.2f;
		static readonly float FIRE_START_DELAY = 0.3f;
		static readonly float FIRE_FADE_DURATION = 0.1f;
		static readonly float FACE_LOOK_ANIM_DELAY = 2.2f;

		/// <summary>
		/// Registers with BackButtonManager, which OnDestroy undoes, and hides the telop, both
		/// particles and the icon so that nothing shows before Start reveals them in turn.
		/// </summary>
		private void Awake() {
			BackButtonManager.Instance.AddList(gameObject, false);

			eTelopAnimator.enabled = false;
			// Playing while the Animator is disabled leaves the telop parked on this animation
			// until the bloom midpoint enables it.
			eTelopAnimator.Play(TELOP_ANIM_NAME);
			eTelopAnimControler.m_IsFinish = false;
			eTelopAnimator.gameObject.SetActive(false);
			eFireFarParticle.SetActive(false);
			eGrowParticle.SetActive(false);
			eSpilitIcon.gameObject.SetActive(false);
		}

		void OnDestroy() {
			BackButtonManager.Instance.DeleteList(gameObject);
		}

		IEnumerator Start() {
			// The overlay fades out over 0.8 s during the 2.5 s wait, so the scene is fully
			// visible for 1.7 s before the icon appears.
			eFadeImage.CrossFadeAlpha(0, ENTER_FADE_DURATION, false);

			yield return new WaitForSeconds(START_DELAY);
			eSpilitIcon.gameObject.SetActive(true);
			// The 1.0 s scale tween runs on its own. The alpha steps below run alongside it: 0.2 s
			// up to 0.3, then a 0.8 s hold, then a 0.1 s fade from the current alpha to 0.
			iTween.ScaleTo(eSpilitIcon.gameObject, iTween.Hash("scale", Vector3.zero, "time", SPILIT_ICON_DURATION, "easetype", iTween.EaseType.easeInQuint));
			yield return StartCoroutine(imageFade(eSpilitIcon, 0, SPILIT_ICON_FADE_ALPHA, SPILIT_ICON_FADEIN_DURATION));
			yield return new WaitForSeconds(SPILIT_ICON_DURATION - SPILIT_ICON_FADEIN_DURATION);
			yield return StartCoroutine(imageFade(eSpilitIcon, eSpilitIcon.color.a, 0, SPILIT_ICON_FADEOUT_DURATION));

			eGrowParticle.SetActive(true);
			StartCoroutine(fireFarFade());

			float ElapsedTime = 0;
			while (true) {
				ElapsedTime += Time.deltaTime;

				//ブルームエフェクトにて盛り上がる表現
				float ratio = ElapsedTime / BLOOM_DURATION;
				// Example: at 0.25 s the ratio is 0.25, giving sin(π/4) ≈ 0.71. Intensity peaks at
				// 1.0 at 0.5 s and returns to 0 at 1.0 s, because Lerp clamps the ratio to 1.
				float RatioPi = Mathf.Lerp(0, Mathf.PI, ratio);
				eBloomOptimized.intensity = Mathf.Sin(RatioPi) * BLOOM_INTENSITY_MAX;

				// The enabled flag doubles as a once-only guard, so the telop is switched on at
				// the bloom peak and not reset on later frames.
				if (!eTelopAnimator.enabled && ElapsedTime >= BLOOM_DURATION * 0.5f) {
					eTelopAnimator.enabled = true;
					eTelopAnimControler.m_IsFinish = false;
					eTelopAnimator.gameObject.SetActive(true);
				}
				if (ElapsedTime >= BLOOM_DURATION) {
					break;
				}

				yield return 0;
			}

			yield return StartCoroutine(changeFaceLook());

			// CrossFadeAlpha works on the CanvasRenderer alpha, which is still 0 from the opening
			// fade, so the opaque black does not show at once. It fades from 0 to 1 over 0.3 s,
			// and exit follows 0.4 s later.
			eFadeImage.color = Color.black;
			eFadeImage.CrossFadeAlpha(1, EXIT_FADE_DURATION, false);
			yield return new WaitForSeconds(FADEOUT_TO_EXIT_DELAY);

			// exit can also run from a tap or skip while this coroutine is still waiting; the
			// callback still fires only once.
			exit();
		}

		/// <summary>
		/// Lerps only the alpha from start_alpha to end_alpha over duration seconds and keeps the
		/// RGB. Lerp clamps the ratio, so the frame that passes duration still lands exactly on
		/// end_alpha.
		/// </summary>
		IEnumerator imageFade(MaskableGraphic image, float start_alpha, float end_alpha, float duration) {
			float ElapsedTime = 0;
			while (true) {
				ElapsedTime += Time.deltaTime;

				float ratio = ElapsedTime / duration;
				float updateAlpha = Mathf.Lerp(start_alpha, end_alpha, ratio);
				image.color = new Color(image.color.r, image.color.g, image.color.b, updateAlpha);

				if (ElapsedTime >= duration) {
					break;
				}

				yield return 0;
			}
		}

		IEnumerator fireFarFade() {
			yield return new WaitForSeconds(FIRE_START_DELAY);
			eFireFarParticle.SetActive(true);

			// Renderer.material hands this renderer its own material instance, so the tint change
			// affects only this particle. Its alpha ramps from 0 to 1 over 0.1 s, starting 0.3 s
			// into the bloom.
			Material firefar_mat = eFireFarParticle.GetComponent<Renderer>().material;
			Color firefarColor = firefar_mat.GetColor("_TintColor");
			float ElapsedTime = 0;
			while (true) {
				ElapsedTime += Time.deltaTime;
				float ratio = ElapsedTime / FIRE_FADE_DURATION;
				firefarColor.a = Mathf.Lerp(0, 1, ratio);
				firefar_mat.SetColor("_TintColor", firefarColor);

				if (ElapsedTime >= FIRE_FADE_DURATION) {
					break;
				}

				yield return 0;
			}
		}

		IEnumerator changeFaceLook() {
			yield return new WaitForSeconds(FACE_START_DELAY);
                        // The smile is skipped when StartEffect did not set up the avatar, but the
                        // 2.2 s hold still runs.
                        if (m_avatarController != null && m_pcData != null)
                        {
                               m_avatarController.SetFaceLook(PlayerAvatar.AvatarDefine.FaceLookType.SMILE, m_pcData, 0, FACE_LOOK_ANIM_DURATION);
                        }
			yield return new WaitForSeconds(FACE_LOOK_ANIM_DELAY);
		}

		void Update() {
                if (Input.touchCount > 0)
                {
						// Only the first touch is checked, and a tap ending at any moment, even
						// during the intro, ends the effect.
						if (Input.GetTouch(0).phase == TouchPhase.Ended)
						{
								exit();
						}
                }
		}

		void LateUpdate() {
			// Aiming in LateUpdate makes the camera follow the target after this frame's animation
			// and movement are applied.
			eCamera.transform.LookAt(eCameraTarget);
		}

		public void StartEffect( PcFootballerData pc_data, ItemData item_data, Action end_callback ) {
			// item_data is only checked here. On null input nothing is stored, so a later exit
			// just destroys the object without a callback.
			if( null == pc_data || null == item_data ) {
				return;
			}
			m_pcData = pc_data;
			m_endCallback = end_callback;
			eFootballer.Init( pc_data.id, false, 0, null, Scout.Footballer.SHOES_TEX.NORMAL, false, 2 );
			m_avatarController = eFootballer.GetComponentInChildren<PlayerAvatar.AvatarController>( );
			if( m_avatarController != null ) {
				m_avatarController.SetFaceLook( PlayerAvatar.AvatarDefine.FaceLookType.NORMAL, pc_data, 0, 0 );
			}
		}
		
		public void OnSkipButtonClicked( ) {
			exit( );
		}

		/// <summary>
		/// Clearing m_endCallback before invoking it means any second exit finds null, including
		/// one started from inside the callback. Destroy itself still runs on every call.
		/// </summary>
		void exit( ) {
			if( m_endCallback != null ) {
				Action callback = m_endCallback;
				m_endCallback = null;
				callback();
			}
			Destroy( gameObject );
		}
	}
