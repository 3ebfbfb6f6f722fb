/*
 * Drives a target that drifts across the goal plane, bouncing inside a rectangle, with local z as
 * the horizontal axis and y as the vertical one. The size, speed and area setters only store
 * choices. SetInternalState applies area and size when it places the target and picks a diagonal
 * heading, and Update scales and moves the target each frame unless it is stopped. Update treats a
 * position of exactly zero, as Awake leaves it, as unplaced and re-initialises, which also stops
 * the target until Move is called. SetGrade swaps the target for a result marker.
 */
using UnityEngine;

namespace FreeKick
{
	public class Target : MonoBehaviour
	{
		public enum Size
		{
			LARGE		= 0,
			MIDDLE,
			SMALL,

			NUM,
		}

		public enum Speed
		{
			LATE		= 0,
			MIDDLE,
			FAST,

			NUM,
		}

		public enum Area
		{
			LOWER		= 0,
			CENTER,
			UPPER,

			NUM,
		}

		// クラス定数
		public float[] eSize				= { 0.88f, 0.66f, 0.44f };
		public float[] eSpeed				= { 1f, 2f, 3f };
		/// <summary>
		/// Per area, two candidate rectangles, one on each side of the goal; a Rect's x and width
		/// map to local z, and its y and height map to local y.
		/// </summary>
		public Rect[][] eAreaTargetRect		= new Rect[][]{
			new Rect[]{
				new Rect( -3.2f, 0.4f, 1f, 0.5f ),
				new Rect(  2.2f, 0.4f, 1f, 0.5f ),
			},
			new Rect[]{
				new Rect(  -3.3f, 0.8f, 0.6f, 0.75f ),
				new Rect(   2.7f, 0.8f, 0.6f, 0.75f ),
			},
			new Rect[]{
				new Rect(  -3.4f, 1.1f, 0.3f, 1.0f ),
				new Rect(   3.1f, 1.1f, 0.3f, 1.0f ),
			},
		};
		/// <summary>
		/// Bounce range per Size; smaller targets get a wider and taller range.
		/// </summary>
		public Rect[] eMoveRange			= {
			new Rect( -3.2f, 0.4f, 6.4f, 1.55f ),
			new Rect( -3.3f, 0.3f, 6.6f, 1.75f ),
			new Rect( -3.4f, 0.2f, 6.8f, 1.95f ),
		};

		// 外部参照
		public Ball		e_Ball;
		public Keeper	e_Keeper;
		public Kicker	e_Kicker;
		public GameObject		eTarget;
		public GameObject		eExcellent;
		public GameObject		eGreat;
		public GameObject		eGood;

		// 的の移動
		private Transform		m_transform;
		private int				m_level;
		private Vector3			m_base_position	= Vector3.zero;
		private Vector3			m_direction		= Vector3.zero;
		private Size			m_size			= Size.MIDDLE;
		private Speed			m_speed			= Speed.MIDDLE;
		private Area			m_area			= Area.CENTER;
		private float			m_base_speed;	// ステージ速度
		private Rect			m_rect			= new Rect( -3.2f, 0.4f, 6.4f, 1.55f );
		private bool			m_stop;

		void Awake()
		{
			m_transform					= GetComponent<Transform>();
			m_transform.localPosition	= Vector3.zero;
		}

		public void SetBasePosition( Vector3 pos )
		{
			m_base_position	= pos;
			if( m_transform != null )
			{
				m_transform.localPosition	= new Vector3( pos.x, pos.y, pos.z );
			}
		}

		/// <summary>
		/// 内部状態の設定
		/// </summary>
		public void SetInternalState( int level )
		{
			m_level	= level;
			// 位置
			if( m_transform != null && (int)m_area < eAreaTargetRect.Length )
			{
				Rect[]	target_rect	= eAreaTargetRect[(int)m_area];
				// Values 51 to 99 pick the first rectangle, so it is chosen 49 times in 100.
				Rect	rect	= target_rect[ UnityEngine.Random.Range(0,100) > 50 ? 0 : 1 ];
				m_transform.localPosition	= new Vector3( this.m_base_position.x,
															UnityEngine.Random.Range(rect.y,rect.y+rect.height),
															UnityEngine.Random.Range(rect.x,rect.x+rect.width) );
			}
			// 向き
			// 30 ~ 59, 120 ~ 149, 210 ~ 239, 300 ~ 329
			float		direction		= UnityEngine.Random.Range(30,60) + 90*UnityEngine.Random.Range(0,4);
			// Rotating up about the x axis by angle a gives (0, cos a, sin a). For 30 degrees that
			// is about (0, 0.87, 0.5), so the heading stays at least 30 degrees off both axes.
			Quaternion	quat	= Quaternion.identity;
			quat.eulerAngles		= new Vector3( direction, 0, 0 );
			m_direction		= quat * Vector3.up;
			
			// 的の移動範囲設定
			if( (int)m_size < eMoveRange.Length )
			{
				m_rect		= eMoveRange[(int)m_size];
			}
		}

		public void Reset()
		{
			eTarget.SetActive(true);
			eExcellent.SetActive(false);
			eGreat.SetActive(false);
			eGood.SetActive(false);

			Stop();
		}

		public void SetSize( Size size )
		{
			// Out-of-range values such as NUM are ignored, and the previous choice stays.
			if( (int)size < eSize.Length && (int)size < eMoveRange.Length )
			{
				m_size		= size;
			}
		}

		public void SetSpeed( Speed speed )
		{
			if( (int)speed < eSpeed.Length )
			{
				m_speed		= speed;
			}
		}

		public void SetArea( Area area )
		{
			if( (int)area < eAreaTargetRect.Length )
			{
				m_area		= area;
			}
		}

		public void SetBaseSpeed( float speed )
		{
			m_base_speed	= speed;
		}

		public void Move()
		{
			m_stop	= false;
		}

		public void Stop()
		{
			m_stop	= true;
		}

		public void SetGrade( DataTable.HireFootballer.Grade grade )
		{
			// Grades not listed leave the markers as they are.
			switch( grade )
			{
			case DataTable.HireFootballer.Grade.D:
				eTarget.SetActive(false);
				eExcellent.SetActive(false);
				eGreat.SetActive(false);
				eGood.SetActive(false);
				break;
			case DataTable.HireFootballer.Grade.C:
				eTarget.SetActive(false);
				eExcellent.SetActive(false);
				eGreat.SetActive(false);
				eGood.SetActive(true);
				break;
			case DataTable.HireFootballer.Grade.B:
				eTarget.SetActive(false);
				eExcellent.SetActive(false);
				eGreat.SetActive(true);
				eGood.SetActive(false);
				break;
			case DataTable.HireFootballer.Grade.A:
				eTarget.SetActive(false);
				eExcellent.SetActive(true);
				eGreat.SetActive(false);
				eGood.SetActive(false);
				break;
			}
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		void Update()
		{
			if( m_transform != null )
			{
				// Awake leaves the position at zero, so the first Update places the target and
				// then stops it through Reset.
				if( m_transform.localPosition == Vector3.zero ){
					SetInternalState( m_level );
					Reset();
				}
			
				// サイズ
				float	size	= this.eSize[(int)m_size];
				m_transform.localScale		= new Vector3( size, size, size );
				
				// 移動経路
				float			speed		= this.m_base_speed * this.eSpeed[(int)m_speed];
				if( !m_stop ){
					bool			reverse		= false;
					Vector3	target_pos	= Vector3.zero; 
					// At most two tries. The first try flips each heading component whose axis the
					// step left, and the second retries with that heading. If the second also
					// lands outside, the target snaps back to its base position. A speed of zero
					// skips movement entirely.
					while( speed != 0 )
					{
						Vector3			dir	= new Vector3( 0, m_direction.y, m_direction.z );
						Vector3			dst	= Vector3.Normalize(dir) * speed;
						target_pos		= m_transform.localPosition + dst;
						if( m_rect.Contains( new Vector2(target_pos.z,target_pos.y) ) ){
							m_transform.localPosition	= target_pos;
							break;
						}
						if( target_pos.z < m_rect.x || target_pos.z > m_rect.x + m_rect.width ){
							m_direction.z	= -m_direction.z;
						}
						if( target_pos.y < m_rect.y || target_pos.y > m_rect.y + m_rect.height ){
							m_direction.y	= -m_direction.y;
						}
						// もどってしまう場合は元の位置に戻す
						if( reverse )
						{
							m_transform.localPosition	= m_base_position;
							break;
						}
						reverse	= true;
					}
				}
			}
		}
	}
}
