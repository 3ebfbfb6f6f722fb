/*
 * Scores a free kick by keeping the ball's last three local positions and sweeping a sphere along
 * that path every frame. The names of the struck objects' parents are matched against the
 * configured prefixes to call the matching FreeKickScene result and HitMark feedback. Solid
 * contacts are sorted in OnCollisionEnter by the struck transform's own name, and each one only
 * reports an obstacle and picks a sound. CollisionPlayer, in the same namespace, loads an animator
 * controller from the free-kick asset bundle into its animators. It also attaches sphere or
 * capsule colliders to named bones of player avatars, using the shape table held by FreeKickScene.
 */
using UnityEngine;

namespace FreeKick{
	public class Ball : MonoBehaviour {
		
		public Keeper	e_Keeper;
		public Kicker	e_Kicker;
		public Target	e_Target;
		public HitMark	e_HitMark;
		public Collider[] eRayTriggerCollider;

		public string[] eKeeper;
		public string eGoalPostBar;
		public string eGoalPost;
		public string eGoalBar;
		public string eMiss;
		public string eGoal;
		public string eGood;
		public string eGreat;
		public string eExellent;
		
		/// <summary>
		/// Position history: index 0 is the newest sample, 1 the one before and 2 the oldest. It is
		/// shifted at the end of every Update and handed by reference to HitMark.
		/// </summary>
		Vector3[] m_old_transform = new Vector3[3];

		TrailRenderer m_trailRenderer;
		FreeKickScene m_free_kick_scene;

		// Use this for initialization
		void Start () {
			m_trailRenderer = this.GetComponent<TrailRenderer>();
			m_free_kick_scene = GetComponentInParent<FreeKickScene>();
			m_old_transform[0] = transform.localPosition;
			m_old_transform[1] = transform.localPosition;
			m_old_transform[2] = transform.localPosition;
		}
		public void Reset()
		{
			m_old_transform[2] = m_old_transform[1] = m_old_transform[0] = transform.localPosition;
			if(m_trailRenderer!=null)	m_trailRenderer.enabled = false;
		}
		// Update is called once per frame
		void Update () {

			for(int i=0;i<eRayTriggerCollider.Length;i++) eRayTriggerCollider[i].isTrigger = false;

			// The mask holds only the layer bit of the first listed collider, so that array must
			// have at least one entry. For example, layer 9 gives 1 << 9 = 512, and the sweep
			// ignores every other layer.
			int Ball_Layer = 1 << eRayTriggerCollider[0].gameObject.layer;

			SphereCollider col = this.GetComponent<SphereCollider>();
			// Here index 0 still holds last frame's position and index 1 the one before, so the
			// sweep runs from two frames back to now. A zone crossed between frames is still hit,
			// and because consecutive sweeps overlap, the same zone can be reported on more than
			// one frame.
			Vector3 direction = transform.localPosition - m_old_transform[1];
			float distance = Vector3.Distance(transform.localPosition,m_old_transform[1]);
			
			RaycastHit[] hits = Physics.SphereCastAll(m_old_transform[1],col.radius,direction,distance,Ball_Layer);
			for(int i=0;i<hits.Length;i++)
			{
				if(hits[i].collider!=null)
				{
					// The parent's name decides the outcome, so zone colliders need to sit under
					// an object carrying the prefix.
					this.trigger_check(hits[i].collider.gameObject.transform.parent.ToString());
				}
			}

			m_old_transform[2] = m_old_transform[1];
			m_old_transform[1] = m_old_transform[0];
			m_old_transform[0] = transform.localPosition;
			
			if(m_old_transform[1]!=m_old_transform[0] && m_trailRenderer!=null)		m_trailRenderer.enabled = true;
			
			e_HitMark.SetPosition(m_old_transform);
		}
		void OnCollisionEnter(Collision collision)
		{
			string str = collision.gameObject.transform.ToString();
			
			// Matched against the struck object's own name, not its parent's. The post, bar and
			// post-bar branches all do the same thing: an obstacle report, a failure mark and the
			// post sound.
			if(str.StartsWith(eGoalPostBar))
			{
				m_free_kick_scene.TouchObstacle();
				e_HitMark.Failure(false);
				Sound.Play(FreeKickScene.SE_BOUND_POST);
			}
			else if(str.StartsWith(eGoalPost))
			{
				m_free_kick_scene.TouchObstacle();
				e_HitMark.Failure(false);
				Sound.Play(FreeKickScene.SE_BOUND_POST);
			}
			else if(str.StartsWith(eGoalBar))
			{
				m_free_kick_scene.TouchObstacle();
				e_HitMark.Failure(false);
				Sound.Play(FreeKickScene.SE_BOUND_POST);
			}
			else
			{
				bool isBound = true;
				// The first keeper prefix that matches counts as a save and ends the search. A
				// name matching nothing plays only the plain bounce sound.
				for(int i=0;i<eKeeper.Length;i++)
				{
					if(str.StartsWith(eKeeper[i]))
					{
						m_free_kick_scene.TouchObstacle();
						Sound.Play(FreeKickScene.SE_SAVING);
						isBound = false;
						break;
					}
				}
				if(isBound)
				{
					Sound.Play(FreeKickScene.SE_BOUND);
				}
			}
		}
		void OnTriggerEnter(Collider collider)
		{
			this.trigger_check( collider.gameObject.transform.parent.ToString() );
		}
		
		/// <summary>
		/// Prefixes are tested in the order Miss, Goal, Good, Great, Exellent, and only the first
		/// match acts. A plain goal marks the HitMark as a failure while the three graded zones
		/// mark success; unmatched names do nothing.
		/// </summary>
		void trigger_check(string name)
		{
			if(name.StartsWith(eMiss))
			{
				m_free_kick_scene.Miss();
			}
			else if(name.StartsWith(eGoal))
			{
				m_free_kick_scene.Goal();
				e_HitMark.Failure(false);
			}
			else if(name.StartsWith(eGood))
			{
				m_free_kick_scene.Good();
				e_HitMark.Success(false);
			}
			else if(name.StartsWith(eGreat))
			{
				m_free_kick_scene.Great();
				e_HitMark.Success(false);
			}
			else if(name.StartsWith(eExellent))
			{
				m_free_kick_scene.Exellent();
				e_HitMark.Success(false);
			}
		}
		/// <summary>
		/// Returns the live history array, not a copy, so changes by the caller move the next
		/// sweep's start point.
		/// </summary>
		public Vector3[] GetPositions()
		{
			return m_old_transform;
		}
	}
	
	[RequireComponent(typeof(Animator))]
	public class CollisionPlayer : MonoBehaviour {

		public FreeKickScene e_FreeKickScene;
		public PhysicMaterial e_PhysicMaterial;

		public string eAnimationName;
		public Animator eAnimator;
		public Animator[] eAnimators;


		protected void AnimatorControllerSet()
		{
			string animator_file_name = AssetBundleData.GetMiniGameAssetFileName ( AssetBundleData.MINI_GAME.ANIMATOR_FREEKICK );
			
			// Nothing happens unless both the bundle file name and eAnimationName are non-empty.
			// When eAnimators has entries, every non-null one gets the controller and eAnimator is
			// ignored.
			if ( string.IsNullOrEmpty( animator_file_name ) == false && string.IsNullOrEmpty(this.eAnimationName) == false )
			{
				AssetBundle	aCatcherBundle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal ( animator_file_name );
				
				if ( aCatcherBundle != null )
				{
					RuntimeAnimatorController RTAC = aCatcherBundle.LoadAsset ( this.eAnimationName ,typeof(RuntimeAnimatorController) ) as RuntimeAnimatorController;
					if(RTAC!=null && eAnimators!=null && eAnimators.Length > 0 ) {
						for( int i = 0; i < this.eAnimators.Length; i++ ) {
							Animator animator = this.eAnimators[i];
							if( animator != null ) {
								animator.runtimeAnimatorController = RTAC;
								animator.Rebind();
							}
						}	
					}
					else if(RTAC != null && this.eAnimator != null)	{

						eAnimator.runtimeAnimatorController = RTAC;
						eAnimator.Rebind();
					}
				}
				
				aCatcherBundle = null;
			}
		}
		protected void ColliderSet()
		{
			// The object is activated because GetComponentInChildren skips inactive objects by
			// default. It is left inactive afterwards, whatever its state was on entry.
			gameObject.SetActive(true);

			PlayerAvatar.AvatarController avatar = transform.GetComponentInChildren<PlayerAvatar.AvatarController>();
			if(avatar!=null)
			{
				GameObject player = avatar.transform.Find("PlayerAvatar/root").gameObject;

				for(int i=0;i < e_FreeKickScene.COLLIDER_INFO.Length ;i++)
				{
					GameObject	obj = player.transform.Find(e_FreeKickScene.COLLIDER_INFO[i].name).gameObject;
					if(obj)
					{
						if(e_FreeKickScene.COLLIDER_INFO[i].sphere)
						{
							SphereCollider col = obj.AddComponent<SphereCollider>();
							col.center = e_FreeKickScene.COLLIDER_INFO[i].center;
							col.radius = e_FreeKickScene.COLLIDER_INFO[i].radius;
							if(e_PhysicMaterial)	col.material = e_PhysicMaterial;
						}
						else
						{
							CapsuleCollider col = obj.AddComponent<CapsuleCollider>();
							col.center = e_FreeKickScene.COLLIDER_INFO[i].center;
							col.radius = e_FreeKickScene.COLLIDER_INFO[i].radius;
							// Height is twice the sum of the centre's y offset and the radius; for
							// example, a centre y of 0.2 and a radius of 0.1 give a height of 0.6.
							col.height =  (col.center.y + col.radius)*2;
							if(e_PhysicMaterial)	col.material = e_PhysicMaterial;
						}
					}
				}
			}

			gameObject.SetActive(false);
		}
		protected void ColliderSet(PlayerAvatar.AvatarController[] _avatar )
		{
			gameObject.SetActive(true);

			if(_avatar!=null)
			{
				for(int i=0;i<_avatar.Length;i++)
				{
					PlayerAvatar.AvatarController avatar = _avatar[i];
					if(avatar!=null)
					{
						GameObject player = avatar.transform.Find("PlayerAvatar/root").gameObject;
						
						for(int j=0;j < e_FreeKickScene.COLLIDER_INFO.Length ;j++)
						{
							GameObject	obj = player.transform.Find(e_FreeKickScene.COLLIDER_INFO[j].name).gameObject;
							if(obj)
							{
								if(e_FreeKickScene.COLLIDER_INFO[j].sphere)
								{
									SphereCollider col = obj.AddComponent<SphereCollider>();
									col.center = e_FreeKickScene.COLLIDER_INFO[j].center;
									col.radius = e_FreeKickScene.COLLIDER_INFO[j].radius;
									if(e_PhysicMaterial)	col.material = e_PhysicMaterial;
								}
								else
								{
									CapsuleCollider col = obj.AddComponent<CapsuleCollider>();
									col.center = e_FreeKickScene.COLLIDER_INFO[j].center;
									col.radius = e_FreeKickScene.COLLIDER_INFO[j].radius;
									col.height =  (col.center.y + col.radius)*2;
									if(e_PhysicMaterial)	col.material = e_PhysicMaterial;
								}
							}
						}
					}
				}
			}
			
			gameObject.SetActive(false);
		}
	}
}
