/*
 * Drives a free-kick goalkeeper. Init builds one avatar per slot under the matching animator.
 * SetInternalState draws a weighted profile that places the keeper and picks its animator, scale,
 * reach widths and movement limits. On a kick, Move predicts where the ball passes the keeper and
 * sets a target z and timings. Update then waits out the jump timing, calls Jump to choose an
 * animation trigger, and slides the keeper toward the target. Reset returns to the ready pose
 * between kicks, and IsMove and IsJump expose the two phase flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace FreeKick
{
public class Keeper : CollisionPlayer
{
	public enum AnimationID
	{
		[Label( "Ready" )]		Ready = 0,
		[Label( "JumpLeft" )]	JumpLeft,
		[Label( "JumpRight" )]	JumpRight,
		[Label( "HighJumpLeft" )]	HighJumpLeft,
		[Label( "HighJumpRight" )]	HighJumpRight,
		[Label( "VerticalJump" )]	VerticalJump,
		[Label( "CatchFront" )]	CatchFront,
		[Label( "CatchLeft" )]	CatchLeft,
		[Label( "CatchRight" )]	CatchRight,
		NUM,
	}

	public enum Size
	{
		[Label( "Small" )]		Small,
		[Label( "Midium" )]		Midium,
		[Label( "Large" )]		Large,
		NUM,
	}

	public enum Level
	{
		[Label( "Low" )]		Low,
		[Label( "Middle" )]		Middle,
		[Label( "High" )]		High,
		NUM,
	}

	private float m_delta_time;
	private bool m_moved, m_jumped;
	private float m_move_time;
	/// <summary>
	/// m_jump_time is 1 until Move or Jump assigns the vertical or side value; Update uses it both
	/// as the end of the slide window and as the SmoothDamp time.
	/// </summary>
	private float m_jump_time = 1.0f, m_jump_timing, m_jump_delay;
	private float m_limit_vertical, m_limit_side;
	/// <summary>
	/// The near and far widths come from the keeper's scale. Move picks one of them as m_frontWidth
	/// and derives the foot and chest widths from it.
	/// </summary>
	private float m_frontWidth, m_frontFootWidth, m_frontChestWidth, m_nearWidth, m_farWidth;
	private float m_footHeight, m_chestHeight, m_blockHeight, m_jumpHeight;
	private int m_keeper_id;
	private Vector3 m_move_position = Vector3.zero, m_velocity = Vector3.zero;
	private Vector3 m_predict_ball = Vector3.zero;
	/// <summary>
	/// Lateral distances that Jump uses to choose between a catch, a normal jump and a high jump.
	/// </summary>
	private float m_jumpWidth = 2.25f, m_largeJumpWidth = 4.5f;
	/// <summary>
	/// Subtracted from the predicted ball height in Jump before every height comparison.
	/// </summary>
	private readonly float m_adjustFallHeight = 5.0f;

	public Ball e_Ball;
	public Kicker e_Kicker;
	public Target e_Target;
	public float e_FrontWidth = 0.75f;
	public float e_FootHeight = 0.85f;
	public float e_ChestHeight = 1.75f;
	public float e_BlockHeight = 0.75f;
	public float e_JumpHeight = 1.35f;

	// Vertical Keeper Jump
	public float e_VerticalJumpTimimg = 0.5f;
	public float e_VerticalJumpDelay = 0.15f;
	public float e_VerticalJumpTime = 1.1f;


	// Side Keeper Jump
	public float e_SideJumpTiming = 0.25f;
	public float e_SideJumpDelay = 0.2f;
	public float e_SideJumpTime = 1.1f;
	public float e_SideAdjustRate = 0.8f;

	// Goal Position
	public Vector3 e_GoalPosition = new Vector3( 52.45f, 0.0f, 0.0f );
	public float e_GoalOffset = 2.75f;

	// Keeper Size
	public float[] e_Scale = new float[]{ 0.90f, 1.0f, 1.15f };
	/// <summary>
	/// The size, level and lottery arrays run in parallel, indexed by the lottery result. For
	/// example, index 3 gives Large with Low, which selects e_Scale[2], e_Animator[2],
	/// e_Amplitude[0] and the Low limits.
	/// </summary>
	public Keeper.Size[] e_KeeperSize = new Keeper.Size[]{ Keeper.Size.Small, Keeper.Size.Small, Keeper.Size.Small, Keeper.Size.Large, Keeper.Size.Large };
	public Keeper.Level[] e_KeeperLevel = new Keeper.Level[]{ Keeper.Level.Low, Keeper.Level.Middle, Keeper.Level.High, Keeper.Level.Low, Keeper.Level.High };
	public float[] e_LimitVerticalRange = new float[]{ 0.9f, 1.05f, 1.5f };
	public float[] e_LimitSideRange = new float[]{ 6.0f, 8.0f, 10.0f };
	public float[] e_Amplitude = new float[]{ 4.5f, 4.0f, 3.0f };

	/// <summary>
	/// Trigger and state names in AnimationID order, so an ID cast to int selects its name.
	/// </summary>
	private string[] AnimationName = new string[]{
		"Ready", "JumpLeft", "JumpRight", "HighJumpLeft", "HighJumpRight",
		"VerticalJump", "CatchFront", "CatchLeft", "CatchRight" 
	};

	private PlayerAvatar.AvatarController[] m_avatar;
	private Scout.Footballer[] m_footballer;

	public Animator[] e_Animator = new Animator[3];

	private Animator m_animator;
	private Transform m_transform;

	/// <summary>
	/// m_animator starts as this object's own Animator; SetInternalState replaces it with the
	/// active size slot.
	/// </summary>
	void Awake()
	{
		m_animator = gameObject.GetComponent<Animator> ();
		m_transform = gameObject.transform;
	}

	/// <summary>
	/// Modifies the caller's index array: entries whose footballer data is missing are set to 0. A
	/// 0 entry takes a clone of a child AvatarController, or else an avatar built through
	/// AdvertisePlayerSetting from the user's keeper uniform. A nonzero entry gets an avatar from a
	/// temporary Scout.Footballer whose object is then destroyed. index must not be longer than
	/// e_Animator.
	/// </summary>
	public void Init( int[] index, UniformItemSet[] uniform_set = null )
	{
		AdvertisePlayerSetting advertise = null;

		if( index != null )
		{
			for( int i = 0; i < index.Length; i++ )
			{
				if( index[ i ] != 0 )
				{
					PcFootballerData data = PcFootballerDataManager.Get( index[ i ] );
					if( data == null )
					{
						index[ i ] = 0;
					}
					data = null;
				}
			}

			// GetComponentInChildren skips inactive objects, so the keeper is activated for the
			// lookups below and deactivated again once the avatars are parented.
			gameObject.SetActive( true );

			m_avatar = new PlayerAvatar.AvatarController[ index.Length ];
			m_footballer = new Scout.Footballer[ index.Length ];

			for( int i = 0; i < index.Length; i++ )
			{
				if( index[ i ] == 0 )
				{
					PlayerAvatar.AvatarController origin = transform.GetComponentInChildren<PlayerAvatar.AvatarController>();

					if( origin != null )
					{
						m_avatar[ i ] = GameObject.Instantiate( origin ) as PlayerAvatar.AvatarController;
						origin = null;
					}
					else if( advertise == null )
					{
                        advertise = gameObject.GetComponent<AdvertisePlayerSetting>();

						if( advertise != null )
						{
                            UniformAvatarInfomation avatar = null;

                            if (GameStateManager.mUserData != null && GameStateManager.mUserData.mValue != null && GameStateManager.mUserData.mValue.keeper_uniform != null)
                            {
                                avatar = GameStateManager.mUserData.mValue.keeper_uniform;
                            }
                            else
                            {
                                avatar = new UniformAvatarInfomation();
                            }
                            if (avatar != null && GameStateManager.mUserData != null && GameStateManager.mUserData.mValue != null && GameStateManager.mUserData.mValue.keeper_uniform_items != null)
                            {
                                avatar.shirt_id = GameStateManager.mUserData.mValue.keeper_uniform_items.shirt_item_id;
                                avatar.pants_id = GameStateManager.mUserData.mValue.keeper_uniform_items.pants_item_id;
                                avatar.socks_id = GameStateManager.mUserData.mValue.keeper_uniform_items.socks_item_id;
                                avatar.shoes_id = GameStateManager.mUserData.mValue.keeper_uniform_items.shoes_item_id;
                                avatar.gloves_id = GameStateManager.mUserData.mValue.keeper_uniform_items.gloves_item_id;
                            }
                            advertise.SetPlayer(0, avatar, false);
							m_avatar[ i ] = transform.GetComponentInChildren<PlayerAvatar.AvatarController>();
						}
					}
					advertise = null;
				}
			}



			// The team's number list is filled once and passed to each GetUniformNumber call; a
			// result of -1 falls back to number 1.
			System.Collections.Generic.List< int > uniformNumberList = new System.Collections.Generic.List< int >();

			Team team = TeamManager.GetInstance().mPlayerTeam;
			if (team != null) team.GetUniformNumberList( uniformNumberList );



			for( int i = 0; i < index.Length; i++ )
			{
				if( index[ i ] != 0 )
				{
					GameObject obj = new GameObject();

					if( obj != null )
					{
						m_footballer[ i ] = obj.AddComponent< Scout.Footballer >();

						if( m_footballer[ i ] != null )
						{
							// A non-null uniform_set entry for this slot overrides the team
							// uniform number, and number 1 is used instead.
							if( uniform_set == null || uniform_set.Length <= i || uniform_set[ i ] == null )
							{
                                int uniformNumber = -1;
                                if (team != null) uniformNumber = team.GetUniformNumber(index[i], uniformNumberList);
                                if (uniformNumber == -1)
                                {
                                    uniformNumber = 1;
                                } 
                                m_footballer[i].Init(index[i], false, uniformNumber);
                                 
							}
							else
							{
								m_footballer[ i ].Init( index[ i ], false, 1, uniform_set[ i ] );
							}
                            m_avatar[i] = m_footballer[i].GetAvatar();
                            Destroy(m_footballer[i].gameObject);
							m_footballer[ i ] = null;
						}
					}
				}
			}

			// Avatar i is parented under e_Animator[i] at the local origin, and its inner avatar
			// unit is reset to unit scale. Keeper size is then applied only through
			// m_transform.localScale in SetInternalState.
			for( int i = 0; i < m_avatar.Length; i++ )
			{
				if( m_avatar[ i ] != null )
				{
					Transform avatar = m_avatar[ i ].transform;
					avatar.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );

					if( avatar != null )
					{
						avatar.SetParent( e_Animator[ i ].transform ,false );
						GameObject target = avatar.Find( PlayerAvatar.AvatarController.NAME_AVATAR ).gameObject;

						if( target != null )
						{
							Transform unit = target.transform;

							if( unit != null )
							{
								unit.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

								unit = null;
							}

							target = null;
						}

						avatar = null;
					}
				}
			}

			gameObject.SetActive( false );

			// Colliders and animator controllers are set up after the avatars exist, and the
			// keeper then starts with the level 0 profile.
			ColliderSet( m_avatar );
			AnimatorControllerSet();
			SetInternalState( 0 );
		}
	}

	/// <summary>
	/// Three phases follow the flags. Until Move, the keeper faces the ball. After Move, time
	/// accumulates until m_jump_timing and Jump is called. Jump leaves m_jumped false when it keeps
	/// the Ready pose, so it is retried every frame. After a jump, the keeper SmoothDamps toward
	/// m_move_position between timing+delay and timing+jump time. For side values that window runs
	/// from 0.45 s to 1.35 s.
	/// </summary>
	void Update()
	{
		m_delta_time = Time.deltaTime;

		if( ! m_moved && ! m_jumped )
		{
			Vector3 lookat = e_Ball.transform.localPosition;

			m_transform.LookAt( lookat );
		}
		else if( m_moved && ! m_jumped )
		{
			m_move_time += m_delta_time;

			if( m_move_time >= m_jump_timing )
			{
				Jump();
			}
		}
		else if( m_moved && m_jumped )
		{
			m_move_time += m_delta_time;

			if( m_move_time >= m_jump_timing + m_jump_delay &&
				m_move_time < m_jump_timing + m_jump_time )
			{
				m_transform.localPosition = Vector3.SmoothDamp( m_transform.localPosition, m_move_position, ref m_velocity, m_jump_time );
			}
		}
	}

	/// <summary>
	/// Triggers 1 to 8 are cleared and Ready is replayed only after a jump. Motion state is always
	/// zeroed, avatars are re-centred, and every animator is returned to Ready.
	/// </summary>
	public void Reset()
	{
		if( m_jumped )
		{

			m_animator.ResetTrigger( AnimationName[ 1 ] );
			m_animator.ResetTrigger( AnimationName[ 2 ] );
			m_animator.ResetTrigger( AnimationName[ 3 ] );
			m_animator.ResetTrigger( AnimationName[ 4 ] );
			m_animator.ResetTrigger( AnimationName[ 5 ] );
			m_animator.ResetTrigger( AnimationName[ 6 ] );
			m_animator.ResetTrigger( AnimationName[ 7 ] );
			m_animator.ResetTrigger( AnimationName[ 8 ] );
			AnimatorHelper.Play( m_animator, AnimationName[ 0 ] );
		}

		m_moved = false;
		m_jumped = false;
		m_move_time = 0.0f;
		m_jump_timing = 0.0f;
		m_jump_delay = 0.0f;
		m_move_position = Vector3.zero;
		m_velocity = Vector3.zero;
		m_predict_ball = Vector3.zero;

		for( int i = 0; i < m_avatar.Length; i++ )
		{
			if( m_avatar[ i ] != null )
			{
				m_avatar[ i ].transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			}
		}

		for( int i = 0; i < e_Animator.Length; i++ )
		{
			Animator animator = e_Animator[ i ];
			if( animator != null )
			{
				AnimatorHelper.Play( animator, AnimationName[ 0 ] );
			}
		}
	}

	public void SetInternalState( int level )
	{
		Vector3 position = new Vector3( 0.0f, 0.0f, 0.0f );

		int index = 0;
		// A roll from 0 to 99 has each weight in the level's row subtracted in turn, and the first
		// negative result picks the index. With weights 30, 40, 30, a roll of 55 gives 25 and then
		// -15, so index 1. An out-of-range level, or a roll that outlasts the row, leaves index 0.
		int lottery = UnityEngine.Random.Range( 0, 100 );

		if( level < e_FreeKickScene.KEEPER_LEVEL_LOTTERY.Length )
		{
			for( int i = 0; i < e_FreeKickScene.KEEPER_LEVEL_LOTTERY[ level ].Length; i++ )
			{
				lottery -= e_FreeKickScene.KEEPER_LEVEL_LOTTERY[ level ][ i ];

				if( lottery < 0 )
				{
					index = i;
					break;
				}
			}
		}

		if( index < e_KeeperLevel.Length && (int)e_KeeperLevel[ index ] < e_Amplitude.Length )
		{
			// A temporary copy of the target, aimed at e_GoalPosition, serves as a local frame.
			// Its offset is the amplitude along z plus e_GoalOffset backward along the
			// target-to-goal direction. That offset is added to the target position, and the copy
			// is destroyed.
			Transform target = GameObject.Instantiate( e_Target.transform ) as Transform;
			target.LookAt( e_GoalPosition );

			float plus_minus;
			// The keeper is placed on the opposite z side from the target, and on a random side
			// when the target is at z 0. A target at z -3 with amplitude 4.5 gives about z 1.5
			// before the goal offset.
			if( e_Target.transform.localPosition.z == 0.0f )
			{
				bool isPlus = ( UnityEngine.Random.Range( 0, 100 ) < 50 ? true : false );
				plus_minus = ( isPlus ? 1.0f : -1.0f );
			}
			else
			{
				bool isPlus = ( e_Target.transform.localPosition.z < 0.0f ? true : false );
				plus_minus = ( isPlus ? 1.0f : -1.0f );
			}

			float distance = e_Amplitude[ (int)e_KeeperLevel[ index ] ] * plus_minus;
			target.localPosition = new Vector3( 0.0f, 0.0f, distance );
			target.Translate( Vector3.forward * -e_GoalOffset );

			position = e_Target.transform.localPosition + target.localPosition;
			// Height is dropped so the keeper stands on the ground.
			position = new Vector3( position.x, 0.0f, position.z );

			Destroy( target.gameObject );

			m_transform.localPosition = position;
		}

		// All animators are hidden, then only the one for the drawn size is shown and rebound. It
		// becomes m_animator, which receives every trigger.
		for( int i = 0; i < e_Animator.Length; i++ )
		{
			Animator animator = e_Animator[ i ];
			if( animator != null )
			{
				animator.gameObject.SetActive( false );
			}
		}

		if( index < e_KeeperSize.Length && (int)e_KeeperSize[ index ] < m_avatar.Length )
		{
			m_keeper_id = (int)e_KeeperSize[ index ];
			m_animator = e_Animator[ m_keeper_id ];
			m_animator.gameObject.SetActive( true );
			m_animator.Rebind();
		}

		if( index < e_KeeperSize.Length && (int)e_KeeperSize[ index ] < e_Scale.Length )
		{
			float scale = e_Scale[ (int)e_KeeperSize[ index ] ];

			m_transform.localScale = new Vector3( scale, scale, scale );

			float near = 24.0f;
			float far = 16.0f;
			// Reach grows with scale squared. At scale 1.15, near is 0.75+0.75*1.3225/24, about
			// 0.791, and far is 0.75+0.75*1.3225/16, about 0.812. The heights scale linearly, so
			// the foot height becomes about 0.978.
			m_nearWidth = e_FrontWidth + e_FrontWidth * ( scale * scale ) / near;
			m_farWidth = e_FrontWidth + e_FrontWidth * ( scale * scale ) / far;
			m_footHeight = e_FootHeight * scale;
			m_chestHeight = e_ChestHeight * scale;
			m_blockHeight = e_BlockHeight * scale;
			m_jumpHeight = e_JumpHeight * scale;
		}

		if( index < e_KeeperLevel.Length && (int)e_KeeperLevel[ index ] < e_LimitVerticalRange.Length )
		{
			m_limit_vertical = e_LimitVerticalRange[ (int)e_KeeperLevel[ index ] ];
		}

		if( index < e_KeeperLevel.Length && (int)e_KeeperLevel[ index ] < e_LimitSideRange.Length )
		{
			m_limit_side = e_LimitSideRange[ (int)e_KeeperLevel[ index ] ];
		}
	}

	/// <summary>
	/// t is the distance along the normalized direction at which the ball reaches the target's x.
	/// It is shortened by the ratio of the ball-to-keeper distance to the ball-to-target distance.
	/// Ball at the origin, target at (20,2,0), direction +x and keeper 16 away: t=20, ratio about
	/// 0.796, prediction about (15.92,0,0).
	/// </summary>
	public void PredictPosition( Vector3 direction )
	{
		Vector3 dir = Vector3.Normalize( direction );

		Vector3 delta = e_Target.transform.localPosition - e_Ball.transform.localPosition;

		float t = delta.x / dir.x;

		float length = Vector3.Distance( e_Ball.transform.localPosition, e_Target.transform.localPosition );
		float hypote = Vector3.Distance( e_Ball.transform.localPosition, m_transform.localPosition );

		delta = dir * t * ( hypote / length );

		m_predict_ball = e_Ball.transform.localPosition + delta;
	}

	/// <summary>
	/// Runs once per kick because of the m_moved guard. It calls PredictPosition and then sets the
	/// target z and the timings that Update and Jump use.
	/// </summary>
	public void Move( Vector3 direction )
	{
		if( m_moved )
		{
			return;
		}

		PredictPosition( direction );

		AnimationID id = AnimationID.Ready;

		Vector3 position = m_transform.localPosition;
		float z = position.z;
		float length = Vector3.Distance( position, m_predict_ball );

		float target = Mathf.Abs( e_Kicker.transform.localPosition.z - position.z );
		float ball = Mathf.Abs( e_Kicker.transform.localPosition.z - m_predict_ball.z );
		// The ball counts as near when its predicted z is closer to the kicker's z than the keeper
		// is; near uses the narrower m_nearWidth.
		bool isNear = target > ball ? true : false;

		m_frontWidth = isNear ? m_nearWidth : m_farWidth;
		m_frontFootWidth = m_frontWidth / 3.0f;
		m_frontChestWidth = m_frontWidth / 2.0f;
		// A lower predicted ball gets a narrower reach: a third of the front width below foot
		// height, half below chest height, and the full width otherwise.
		float width = ( m_predict_ball.y < m_footHeight ) ? m_frontFootWidth : ( m_predict_ball.y < m_chestHeight ) ? m_frontChestWidth : m_frontWidth;

		// Within reach, the keeper steps toward the ball by its 3D distance to the prediction,
		// capped at m_limit_vertical, and the vertical timings are used.
		if( Mathf.Abs( position.z - m_predict_ball.z ) < width )
		{
			if( length >= m_limit_vertical )
			{
				length = m_limit_vertical;
			}

			if( position.z > m_predict_ball.z )
			{
				z = position.z - length;
			}
			else
			{
				z = position.z + length;
			}

			m_jump_time = e_VerticalJumpTime;
			m_jump_timing = e_VerticalJumpTimimg;
			m_jump_delay = e_VerticalJumpDelay;
		}
		else if( position.z > m_predict_ball.z )
		{
			// Outside reach, the 3D distance is scaled and capped. Keeper at z 0 with a prediction
			// 6 away at negative z: 6*0.8=4.8, under the 8 cap, so the target z is -4.8.
			length *= e_SideAdjustRate;
			if( length >= m_limit_side )
			{
				length = m_limit_side;
			}

			z = position.z - length;

			m_jump_time = e_SideJumpTime;
			m_jump_timing = e_SideJumpTiming;
			m_jump_delay = e_SideJumpDelay;
		}
		else if( position.z < m_predict_ball.z )
		{
			length *= e_SideAdjustRate;
			if( length >= m_limit_side )
			{
				length = m_limit_side;
			}

			z = position.z + length;

			m_jump_time = e_SideJumpTime;
			m_jump_timing = e_SideJumpTiming;
			m_jump_delay = e_SideJumpDelay;
		}

		m_move_position = new Vector3( position.x, position.y, z );

		m_moved = true;


		if( id != AnimationID.Ready )
		{
			m_animator.SetTrigger( AnimationName[ (int)id ] );
			m_animator.ResetTrigger( AnimationName[ (int)AnimationID.Ready ] );
			m_jumped = true;
		}

		// Restarting the clock makes Update measure jump timing from this call.
		m_move_time = 0.0f;
	}

	/// <summary>
	/// Judges height from the predicted ball lowered by 5, and side distance from the z gap only. A
	/// predicted y of 6.2 becomes 1.2. At scale 1, that is above foot height and below chest
	/// height, so the chest width applies.
	/// </summary>
	public void Jump()
	{
		if( m_jumped )
		{
			return;
		}

		AnimationID id = AnimationID.Ready;

		Vector3 position = m_transform.localPosition;
		Vector3 ball = m_predict_ball;

		ball = new Vector3( ball.x, ball.y - m_adjustFallHeight, ball.z );

		float length = Mathf.Abs( position.z - m_predict_ball.z );
		float width = ( ball.y < m_footHeight ) ? m_frontFootWidth : ( ball.y < m_chestHeight ) ? m_frontChestWidth : m_frontWidth;

		if( Mathf.Abs( position.z - m_predict_ball.z ) < width )
		{
			// A low or chest-high ball within reach keeps the current spot and the Ready pose, so
			// Update calls Jump again on later frames.
			if( ball.y < m_footHeight )
			{
				m_move_position = position;
			}
			else if( ball.y < m_chestHeight )
			{
				m_move_position = position;
			}
			else
			{
				id = AnimationID.VerticalJump;
				m_jump_time = e_VerticalJumpTime;
			}
		}
		else if( position.z > m_predict_ball.z )
		{
			if( ball.y < m_blockHeight && length < m_jumpWidth ) 
			{
				id = AnimationID.CatchLeft;
				m_jump_time = e_SideJumpTime;
			}
			else if( ball.y < m_jumpHeight || ( ball.y < m_blockHeight && length < m_largeJumpWidth ) )
			{
				id = AnimationID.JumpLeft;
				m_jump_time = e_SideJumpTime;
			}
			else
			{
				id = AnimationID.HighJumpLeft;
				m_jump_time = e_SideJumpTime;
			}
		}
		else if( position.z < m_predict_ball.z )
		{
			if( ball.y < m_blockHeight && length < m_jumpWidth ) 
			{
				id = AnimationID.CatchRight;
				m_jump_time = e_SideJumpTime;
			}
			else if( ball.y < m_jumpHeight || ( ball.y < m_blockHeight && length < m_largeJumpWidth ) )
			{
				id = AnimationID.JumpRight;
				m_jump_time = e_SideJumpTime;
			}
			else
			{
				id = AnimationID.HighJumpRight;
				m_jump_time = e_SideJumpTime;
			}
		}

		// Setting m_jumped starts the SmoothDamp window in Update; the Ready trigger is cleared so
		// the jump state is not pulled back.
		if( id != AnimationID.Ready )
		{
			m_animator.SetTrigger( AnimationName[ (int)id ] );
			m_animator.ResetTrigger(AnimationName[ (int)AnimationID.Ready ] );
			m_jumped = true;
		}
	}

	public bool IsMove()
	{
		return m_moved;
	}

	public bool IsJump()
	{
		return m_jumped;
	}
}

} // namespace FreeKick
