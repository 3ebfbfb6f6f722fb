/*
 * Drives the kicker character. Init dresses the avatar and swaps in an animator controller from an
 * asset bundle. While enabled and not yet started, the kicker is held at the first point of its
 * course path. StartKicker plays the course animation and moves the kicker along that path with
 * iTween, and ResetKicker puts it back at the stored base pose. JustMeetScene reads MOTION_TIME to
 * decide when to call StartKicker.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animator))]
public class Kicker : MonoBehaviour
{
	/// <summary>
	/// Lead time for each course: JustMeetScene starts the kicker when its countdown falls to this
	/// value.
	/// </summary>
	public static readonly float[] MOTION_TIME = { 1.0f, 0.8f, 0.5f };

	/// <summary>
	/// One entry per course index, giving the path name, the motion time and the ease type.
	/// </summary>
	public MotionController[] eMotion = new MotionController[3];

	public string eAnimationName;

	private Animator m_animator;

	private JustMeetDefine.COURSE m_state = JustMeetDefine.COURSE.LOW;
	private bool m_start = false;
	private bool m_end = false;

	/// <summary>
	/// Base position is captured by InitPath and the base rotation once in Start; ResetKicker
	/// restores both.
	/// </summary>
	private Vector3 m_basePos;
	private Vector3 m_baseRotation;
	private bool m_initRotation = false;

	void Awake()
	{
		m_animator = this.gameObject.GetComponent<Animator>();
	}
	
	void Start()
	{
		if (!m_initRotation)
		{
			m_baseRotation = this.gameObject.transform.eulerAngles;
			m_initRotation = true;
		}
	}

	void OnEnable()
	{
		// A new pinning coroutine starts on each enable.
		StartCoroutine(InitPath());
	}

	public void Init(int _id, UniformAvatarInfomation _uniform = null, bool _use_own_team = true)
	{
		//Avatar生成中断して個別設定
		AdvertisePlayerSetting advSet = gameObject.GetComponent<AdvertisePlayerSetting>();
		if (_use_own_team)
		{
			// For the own team, _id is used as the position index and the user's field uniform is
			// applied; otherwise _id and _uniform are passed straight to SetPlayer.
			advSet.e_PositionIndex = _id;
			advSet.SetPlayer(0, GameStateManager.mUserData.mValue.field_uniform, true);			
		}
		else
		{
			advSet.SetPlayer(_id, _uniform, true);
		}

		//外部提供モデルの場合スクリプトが自動でRigidBodyをアタッチするコードが走るので鬱陶しいので消す
		PlayerAvatar.AvatarController controller = this.gameObject.transform.GetComponentInChildren<PlayerAvatar.AvatarController>();
		if (controller != null)
		{
			Rigidbody ridid = controller.GetComponent<Rigidbody>();
			if (ridid != null)
			{
				UnityEngine.Object.Destroy(ridid);//エディタプレビュー再生時に入ることも考慮して、コンポーネント破棄
			}
		}

		//非共通アセバンからRuntimeAnimatorController受け取り
		if (!string.IsNullOrEmpty(JustMeetDefine.ASSET_BUNDLE_PATH) && !string.IsNullOrEmpty(eAnimationName))
		{
			AssetBundle assetBundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(JustMeetDefine.ASSET_BUNDLE_PATH);
			if (assetBundle != null)
			{
				RuntimeAnimatorController controllerInstance = assetBundle.LoadAsset(eAnimationName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
				if (controllerInstance != null && m_animator != null)
				{
					//次Animation指定
					m_animator.runtimeAnimatorController = controllerInstance;
					//必須
					m_animator.Rebind();
				}
			}
		}
	}

	/// <summary>
	/// Keeps the kicker pinned to the first point of the course path each frame until the kicker
	/// starts or the path can no longer be found.
	/// </summary>
	private IEnumerator InitPath()
	{
		int currentstate = (int)m_state;
		if (currentstate >= 0 && currentstate <= eMotion.Length)
		{
			// Uses the course of the last kick, which is LOW before any kick.
			Vector3[] points = iTweenPath.GetPath(eMotion[currentstate].ePathName);

			while (points != null && !m_start)
			{
				m_basePos = points[0];
				this.gameObject.transform.position = m_basePos;
				if (m_initRotation)
				{
					this.gameObject.transform.eulerAngles = m_baseRotation;
				}
				// Each loop pass yields twice, so it takes two frames, and the path is fetched
				// again in case it is not yet available.
				yield return true;
				points = iTweenPath.GetPath(eMotion[currentstate].ePathName);
				yield return false;
			}
		}
	}

	public void Exit()
	{
		gameObject.GetComponent<AdvertisePlayerSetting>().ReleasePlayer();

		iTween tween = gameObject.GetComponent<iTween>();
		if (tween)
		{
			iTween.Stop(gameObject);
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (m_start && !m_end)
		{
			// m_end is set once after the start and cleared only by ResetKicker.
			m_end = true;
		}
	}

	public void StartKicker(JustMeetDefine.COURSE course)
	{
		// Repeated calls are ignored until ResetKicker clears m_start.
		if (!m_start)
		{
			string anim_Direct = "Direct";
			string anim_Dash = "Dash";
			string anim_Head = "Heading";

			m_state = course;
			// Heading is used only for LOW, which fires the Direct trigger; other courses use
			// Dash. Path orientation is off while heading.
			bool head = m_state == JustMeetDefine.COURSE.LOW && true; 
			string target = m_state == JustMeetDefine.COURSE.LOW ? anim_Direct : anim_Dash;

			m_animator.SetBool(anim_Head , head);
			m_animator.SetTrigger(target);

			int temp = (int)m_state;
			float time = eMotion[temp].eMotionTime;
			string path = eMotion[temp].ePathName;
			iTween.EaseType easeType = eMotion[temp].eEaseType;
			iTween.MoveTo(this.gameObject, iTween.Hash("path", iTweenPath.GetPath(path),
														"time", time,
														"easetype", easeType,
														"movetopath", true,
														"orienttopath", !head,
														"ignoretimescale", false));
			m_start = true;
		}
	}

	public void ResetKicker()
	{
		m_start = false;
		m_end = false;
		this.gameObject.transform.position = m_basePos;
		if (m_initRotation)
		{
			this.gameObject.transform.eulerAngles = m_baseRotation;
		}
	}
}
