/*
 * Drives a debug IMGUI panel that plays the target's legacy animations by
 * PlayerAvatar.AnimationId. Each OnGUI pass scales the GUI to a 640-wide layout and draws rotation
 * sliders that set the target's euler angles. It then shows either step buttons that move through
 * the ids with wrap-around, or a paged grid of all ids. Playback goes through animationCrossFade,
 * which looks up the state by the id's label, so each label must name a clip on the Animation
 * taken in Awake.
 */
using UnityEngine;

public class TestAnimation : MonoBehaviour
{
	private const int ANIMATION_NUM = 66;

	public GameObject m_target;
	public PlayerAvatar.AnimationId m_animationId;
	private int m_index;
	private Animation m_animation;

	public Vector3 m_rotate;

	public bool m_forceUpdate;
	public bool m_isReverse;

	private bool m_drawAllAnimations;
	private int m_page = 1;

	private void Awake()
	{
		m_animation = m_target.GetComponent<Animation>();
	}

	private void OnGUI()
	{
		// Layout coordinates are written for a 640-wide screen; at a width of 1280 the scale is 2,
		// so every rect is drawn twice as large.
		float scale = 	Screen.width / 640f; // Screen.widthの640分率
		GUI.matrix = Matrix4x4.Scale( new Vector3( scale, scale, 1.0f ) );

		// m_index is re-read from m_animationId on each pass, so the field stays the source of the
		// current selection.
		m_index = ( int )m_animationId;
		int y = 10;
		this.drawRotate( y );
		y += 10;
		GUI.Label( new Rect( 150f, y, 500f, 100f ), ( int )m_animationId + " : " + m_animationId.GetLabel() );
		if( m_drawAllAnimations ) {
			this.drawAllAnimations();
			return;
		}
		m_isReverse = GUI.Toggle( new Rect( 0f, y - 20, 400f, 20f), m_isReverse, "is reverse" );
		m_forceUpdate = GUI.Toggle( new Rect( 0f, y, 300f, 20f), m_forceUpdate, "force update" );
		y += 30;
		if( GUI.Button( new Rect( 00f, y, 100f, 50f ), "◁" ) ) 
		{
			// Stepping back from index 0 wraps to ANIMATION_NUM - 1, which is 65; the modulo below
			// leaves in-range indices unchanged.
			if( --m_index == -1 ) {
				m_index = ANIMATION_NUM - 1;
			}
			m_animationId = ( PlayerAvatar.AnimationId )( m_index % ANIMATION_NUM );
			// Without force update, the arrows only change the selected id, and the change button
			// plays it.
			if( m_forceUpdate ) {
				this.animationCrossFade( m_animationId.GetLabel() );
			}
		}
		if( GUI.Button( new Rect( 100f, y, 100f, 50f ), "▷" ) )
		{
			// Stepping forward from 65 reaches 66 and wraps to 0.
			if( ( ++m_index ) == ANIMATION_NUM ) {
				m_index = 0;
			}
			m_animationId = ( PlayerAvatar.AnimationId )( m_index % ANIMATION_NUM );
			if( m_forceUpdate ) {
				animationCrossFade( m_animationId.GetLabel() );
			}
		}
		
		if( GUI.Button( new Rect( 200f, y, 100f, 50f ), "change" ) ) 
		{
			animationCrossFade( m_animationId.GetLabel() );
		}

		y += 100;
		if (GUI.Button(new Rect(200f, y, 200f, 50f), "Select Animations"))
		{
			m_drawAllAnimations = true;
		}
	}
	private void animationCrossFade( string name ) {
		AnimationState anim = m_animation[ name ];
		// A speed of -1 plays the clip backwards when the reverse toggle is on.
		anim.speed = m_isReverse ? -1 : 1;
		m_animation.CrossFade( name );
	}

	private void drawRotate( float y )
	{
		
		GUI.Label( new Rect( 300f, y, 300f, 20f ), "x:" + m_rotate.x );
		GUI.Label( new Rect( 300f, y + 20f, 300f, 20f ), "y:" + m_rotate.y );
		GUI.Label( new Rect( 300f, y + 40f, 300f, 20f ), "z:" + m_rotate.z );
		// Slider values, ranging from -360 to 360, are truncated to whole degrees before being
		// applied.
		float x = ( int )GUI.HorizontalSlider( new Rect( 340f, y, 300f, 20f ), m_rotate.x, -360f, 360f );
		float _y = ( int )GUI.HorizontalSlider( new Rect( 340f, y + 20f, 300f, 20f ), m_rotate.y, -360f, 360f );
		float z = ( int )GUI.HorizontalSlider( new Rect( 340f, y + 40f, 300f, 20f ), m_rotate.z, -360f, 360f );
		m_rotate = new Vector3( x, _y, z );
		m_target.transform.eulerAngles = m_rotate;
		// Reset only zeroes m_rotate; the target's angles follow on the next OnGUI pass, when the
		// sliders read the zeroed values.
		if ( GUI.Button( new Rect( 340f, y + 60f, 100f, 50f ), "Reset Rotate" ) ) 
		{
			m_rotate = Vector3.zero;
		}
	}

	private void drawAllAnimations()
	{
		int start_y = 80;
		int baseWidth  = 100;
		int baseHeight = 35;
		int pad        = 5;

		int MAX_LINE_NUM = 5;
		int MAX_COLUMN_NUM = 3;
		// With 15 buttons per page (5 lines of 3 columns), 66 animations give 66 / 15 = 4 full
		// pages plus one for the remaining 6, so maxPage is 5.
		int maxPage = ANIMATION_NUM / (( MAX_LINE_NUM * MAX_COLUMN_NUM ) ) + ( ( ANIMATION_NUM % ( MAX_LINE_NUM * MAX_COLUMN_NUM ) ) > 0 ? 1 : 0 );
		
		for( int line = 0; line < MAX_LINE_NUM; line++ ) {
			var index = line * MAX_COLUMN_NUM + ( m_page - 1 ) * ( ( MAX_LINE_NUM * MAX_COLUMN_NUM ) );
			for( int column = 0; column < MAX_COLUMN_NUM; column++ ) {
				// Indices at or past ANIMATION_NUM draw no button, leaving blank cells on page 5,
				// which shows only 60 to 65.
				if( index >= ANIMATION_NUM ) {
					continue;    
				}
				var local_width = baseWidth + pad;
				if( GUI.Button( new Rect( pad + local_width * column, start_y +  line * baseHeight, baseWidth, baseHeight ), index + "\n" + ( ( PlayerAvatar.AnimationId )index ).GetLabel() ) ) {
					m_animationId = ( PlayerAvatar.AnimationId )index;
					animationCrossFade( m_animationId.GetLabel() );
				}
				index = index + 1;
			}
		}
		
		if ( GUI.Button( new Rect( pad, start_y +  MAX_LINE_NUM * baseHeight + 10, baseWidth, baseHeight ), "前" ) ) {
			// The previous and next buttons wrap between page 1 and maxPage.
			if ( m_page == 1 ) {
				m_page = maxPage;
			} else {
				m_page--;
			}
		}
		
		GUI.Label( new Rect( baseWidth * MAX_COLUMN_NUM / 2, start_y +  MAX_LINE_NUM * baseHeight + ( baseHeight / 2 ) - 5, baseWidth, baseHeight ), m_page + " / " + maxPage );
		
		if ( GUI.Button( new Rect( pad + baseWidth * ( MAX_COLUMN_NUM - 1 ), start_y +  MAX_LINE_NUM * baseHeight + 10, baseWidth, baseHeight ), "次" ) ) {
			if ( m_page == maxPage ) {
				m_page = 1;
			} else {
				m_page++;
			}
		}
		if ( GUI.Button( new Rect( 640f - ( baseWidth + pad ), start_y +  MAX_LINE_NUM * baseHeight + 10, baseWidth, baseHeight ), "戻る" ) )
		{
			m_drawAllAnimations = false;
		}
	}
}
