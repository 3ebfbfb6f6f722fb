/*
 * Places a free-kick taker beside the ball, walks it to the ball during a kick and reports when
 * the kick moment is reached. Init builds the avatar and must run first. Reset puts the kicker at
 * a stand point chosen from the kick foot. Kick fires that foot's animation trigger and starts a
 * countdown, and Update moves the kicker toward the ball until the countdown ends. The ball, the
 * target and the kick foot are state shared by Reset and Update, and IsKick exposes the flag that
 * Update raises when the countdown expires.
 */
using UnityEngine;

namespace FreeKick
{
	public class Kicker : CollisionPlayer
	{
		/// <summary>
		/// Values index STAND_POSITION and KICK_POSITION; NUM only marks the count.
		/// </summary>
		public enum PreferredFoot
		{
			Left,
			Right,
			Both,

			NUM,
		}

		/// <summary>
		/// Values index AnimationName, so both lists must keep the same order.
		/// </summary>
		public enum AnimationID
		{
			[Label("Ready")]		Ready,
			[Label("PlaySetLeft")]	PlaySetLeft,
			[Label("PlaySetRight")]	PlaySetRight,

			NUM,
		}

		// クラス定数
		private Vector3[] STAND_POSITION = {
			new Vector3( -1.8f, 0f,-1.25f),
			new Vector3( -1.8f, 0f, 1.25f),
			new Vector3( -1.8f, 0f,-1.25f),
		};
		/// <summary>
		/// Offsets from the ball, indexed by PreferredFoot, used as the walk-in goal in Update,
		/// while STAND_POSITION above gives the start point used by Reset; in both arrays the Both
		/// entry equals Left.
		/// </summary>
		private Vector3[] KICK_POSITION = {
			new Vector3(  1.0f, 0f, 0.3f ),
			new Vector3(  1.0f, 0f,-0.3f ),
			new Vector3(  1.0f, 0f, 0.3f ),
		};

		private string[] AnimationName = {
			"Ready",
			"PlaySetLeft",
			"PlaySetRight",
		};

		// 外部参照
		public Ball		e_Ball;
		public Keeper	e_Keeper;
		public Target	e_Target;

		// キック タイミング
		public float	e_KickTiming	= 1.05f;

		// キッカー キック
		private Transform		m_transform;
		private Animator		m_animator;
		private PlayerAvatar.AvatarController	m_avatar;
		private Scout.Footballer	m_footballer;
		private PreferredFoot	m_preferred_foot;	// 利き足
		private PreferredFoot	m_kick_foot;
		private float			m_delta_time;
		/// <summary>
		/// Seconds left until the kick moment; above zero only between Kick and that moment.
		/// </summary>
		private float			m_kick_timing;
		/// <summary>
		/// Raised when the countdown expires and cleared by Reset and Kick.
		/// </summary>
		private bool			m_kicked;
		private Vector3			m_velocity		= Vector3.zero;

		void Awake()
		{
			m_animator	= gameObject.GetComponent<Animator>();
			m_transform	= gameObject.transform;
		}

		/// <summary>
		/// 利き足の設定
		/// </summary>
		/// <param name="foot">Foot.</param>
		public void Init( PreferredFoot foot, int index = -1, UniformItemSet uniform_set = null )
		{
			m_preferred_foot	= foot;
			m_kick_foot			= foot;

			// キッカーの作成
			var setting		= null as AdvertisePlayerSetting;
			// The object is activated first because GetComponentInChildren skips inactive objects.
			// First activation also runs Awake, which sets m_animator before the uniform_set
			// branch uses it. The object is deactivated again at the end.
			gameObject.SetActive( true );

			if( uniform_set == null )
			{
				if( setting == null ){
					setting	= gameObject.GetComponent<AdvertisePlayerSetting>();
					// Only 1 to 10 are taken as given; any other index, including 0 and the
					// default -1, draws a random position from 0 to 9.
					if( index > 0 && index < 11 ){
						setting.e_PositionIndex	= index;
					}else{
						setting.e_PositionIndex	= UnityEngine.Random.Range( 0, 10 );
					}
					UniformAvatarInfomation	uniform = null;
					if( GameStateManager.mUserData != null && GameStateManager.mUserData.mValue != null && GameStateManager.mUserData.mValue.field_uniform != null ){
						uniform	= GameStateManager.mUserData.mValue.field_uniform;
					}
					else{
						uniform	= new UniformAvatarInfomation();
					}
					// Item IDs from the user data override those in the uniform, which may be a
					// fresh empty one.
					if( GameStateManager.mUserData != null && GameStateManager.mUserData.mValue != null && GameStateManager.mUserData.mValue.field_uniform_items != null ){
						uniform.shirt_id	= GameStateManager.mUserData.mValue.field_uniform_items.shirt_item_id;
						uniform.pants_id	= GameStateManager.mUserData.mValue.field_uniform_items.pants_item_id;
						uniform.socks_id	= GameStateManager.mUserData.mValue.field_uniform_items.socks_item_id;
						uniform.shoes_id	= GameStateManager.mUserData.mValue.field_uniform_items.shoes_item_id;
						uniform.gloves_id	= GameStateManager.mUserData.mValue.field_uniform_items.gloves_item_id;
					}
					setting.SetPlayer( 0, uniform, true, -1 );
					m_avatar          = this.transform.GetComponentInChildren<PlayerAvatar.AvatarController>();
					if (m_avatar != null)
					{
				        Transform avatarTransform = m_avatar.transform;
				        avatarTransform.localPosition = new Vector3();
					}
				}
			}
			else
			{
				// A temporary Footballer builds the avatar, which is moved under the animator's
				// transform before the temporary object is destroyed.
				GameObject obj	= new GameObject();
				m_footballer = obj.AddComponent<Scout.Footballer>();
				m_footballer.Init( index, false, 1, uniform_set );
				m_avatar	= m_footballer.GetAvatar();
				m_avatar.transform.localPosition			= new Vector3();
				m_avatar.transform.SetParent( m_animator.transform, false );
				Destroy( m_footballer.gameObject );
				m_footballer	= null;
			}

			gameObject.SetActive( false );
			
			// The avatar's Rigidbody is removed so physics no longer simulates it.
			if( m_avatar != null ){
				var rigitbody	= m_avatar.GetComponent<Rigidbody>();
				if( rigitbody != null ){
					Destroy( rigitbody );
				}
			}
			AnimatorControllerSet();
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		void Update()
		{
			m_delta_time	= Time.deltaTime;
		
			// キック足の決定
			if( m_kick_foot == PreferredFoot.Both )
			{
				m_kick_foot		= e_Ball.transform.localPosition.z == 0 ? (
										m_preferred_foot == Kicker.PreferredFoot.Both ? (
											e_Target.transform.localPosition.z == 0 ? ( Random.Range(0,100) < 50 ? Kicker.PreferredFoot.Left : Kicker.PreferredFoot.Right ) : (
											e_Target.transform.localPosition.z <   0 ?  Kicker.PreferredFoot.Left : Kicker.PreferredFoot.Right )
										) : m_preferred_foot
									) : (
										e_Ball.transform.localPosition.z   <   0 ?  Kicker.PreferredFoot.Left : Kicker.PreferredFoot.Right 
									);
			}

			//キッカー位置の変更			
			var kicker_pos	= e_Ball.transform.localPosition + this.KICK_POSITION[ (int)m_kick_foot ];
			// The kicker walks only while a kick counts down, with y pinned to 0. The frame the
			// countdown reaches zero still moves once, and after that the kicker stays put.
			if( m_kick_timing > 0 )
			{
				m_kick_timing	-= m_delta_time;
				if( m_kick_timing <= 0 )
				{
					m_kicked	= true;
				}
				Vector3 pos	= Vector3.SmoothDamp( m_transform.localPosition, kicker_pos, ref m_velocity, e_KickTiming );
				m_transform.localPosition	= new Vector3( pos.x, 0, pos.z );
			}

			// ボールに向ける
			if( !m_kicked )
			{
				m_transform.LookAt( kicker_pos );
			}
		}

		/// <summary>
		/// Setting Both here leaves the actual foot to be chosen by the next Update.
		/// </summary>
		public void SetPreferredFoot( PreferredFoot foot )
		{
			m_preferred_foot	= foot;
			m_kick_foot			= foot;
		}

		// リセット処理
		public void	Reset()
		{
			// Animator triggers persist until consumed, so leftover kick triggers are cleared
			// before returning to Ready.
			if( m_kicked )
			{
				m_animator.ResetTrigger( AnimationName[(int)AnimationID.PlaySetLeft] );
				m_animator.ResetTrigger( AnimationName[(int)AnimationID.PlaySetRight] );
				m_animator.Play(AnimationName[(int)AnimationID.Ready]);
			}
			m_kick_timing	= 0;
			m_kicked		= false;
			m_velocity		= Vector3.zero;
	
			// キック足の決定
			m_kick_foot		= PreferredFoot.Both;
			if( m_kick_foot == PreferredFoot.Both )
			{
				m_kick_foot		= e_Ball.transform.localPosition.z == 0 ? (
										m_preferred_foot == Kicker.PreferredFoot.Both ? (
											e_Target.transform.localPosition.z == 0 ? ( Random.Range(0,100) < 50 ? Kicker.PreferredFoot.Left : Kicker.PreferredFoot.Right ) : (
											e_Target.transform.localPosition.z <   0 ?  Kicker.PreferredFoot.Left : Kicker.PreferredFoot.Right )
										) : m_preferred_foot
									) : (
										e_Ball.transform.localPosition.z   <   0 ?  Kicker.PreferredFoot.Left : Kicker.PreferredFoot.Right 
									);
			}

			//キッカー位置の変更			
			var stand_pos	= e_Ball.transform.localPosition + this.STAND_POSITION[ (int)m_kick_foot ];
			m_transform.localPosition	= new Vector3( stand_pos.x, 0, stand_pos.z );
	
			// m_avatar is set only by Init, which must run before Reset.
			m_avatar.transform.localPosition	= new Vector3( 0, 0, 0 );
		}

		/// <summary>
		/// キック
		/// </summary>
		public void Kick()
		{
			AnimationID	id	= AnimationID.Ready;
			// Both and any unknown value use the left-foot animation.
			switch( m_kick_foot )
			{
			case PreferredFoot.Left:
			case PreferredFoot.Both:
			default:
				id	= AnimationID.PlaySetLeft;
				break;
			case PreferredFoot.Right:
				id	= AnimationID.PlaySetRight;
				break;
			}
			// Fires the kick trigger and clears any pending Ready trigger. The countdown then
			// starts from e_KickTiming, which Update also uses as the SmoothDamp smoothing time.
			m_animator.SetTrigger( AnimationName[(int)id] );
							m_animator.ResetTrigger( AnimationName[(int)AnimationID.Ready] );
			m_kick_timing	= e_KickTiming;
			m_kicked		= false;
			m_velocity		= Vector3.zero;
		}

		/// <summary>
		/// キック終了
		/// </summary>
		public bool IsKick()
		{
			// True from the frame the countdown expires until the next Kick or Reset.
			return m_kicked;
		}
	}
}
