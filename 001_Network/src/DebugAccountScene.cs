/*
 * Draws a debug box with immediate-mode GUI, placed right of the middle of the Account canvas,
 * listing the device UUID and, once user data exists, the user id, tutorial status, region id and
 * that region's group numbers joined by commas.
 */
using UnityEngine;

public class DebugAccountScene : MonoBehaviour
{
	GUIStyle		m_style ;
	float			m_scale;

	Canvas m_canvas = null ;
	void Start()
	{
		// Scale is measured against a 640-pixel-wide screen and never drops below 1, so a
		// 1280-pixel screen gives a scale of 2 and a 24-point font.
		m_scale = Screen.width / 640f;
		if( m_scale < 1f )
			m_scale = 1f;
		
		m_style = new GUIStyle() ;
		m_style.fontSize = (int)(12f*m_scale) ;
		m_style.normal.textColor = Color.white ;
	}

	void Update ()
	{

	}
	
	void OnGUI()
	{
		if( gameObject.activeSelf )
		{
			// The canvas is looked up by path once and then reused.
			if( m_canvas == null )
			{
				m_canvas = GameObject.Find( "Account/Canvas" ).GetComponent<Canvas>() ;
			}
			Rect rect = m_canvas.pixelRect ;
			Rect box_rect = new Rect((float)rect.xMax/2f + 30.0f,0f,260.0f*m_scale,160.0f*m_scale);
			GUI.Box( box_rect,"") ;

			System.Text.StringBuilder		builder = new System.Text.StringBuilder();
			builder.Append( "Acount\n" );
			string uuid = "「" + UUIDUtility.Get() + "」" ;
			if( uuid != null ) builder.Append( uuid );
			builder.Append( "\n" );
			if( GameStateManager.mUserData.mValue != null )
			{
				builder.Append( "user_id:「" + GameStateManager.mUserData.mValue.user_id + "」" ) ;
				builder.Append( "\n" );
				builder.Append( "tutorial_status:「" + GameStateManager.mUserData.mValue.tutorial_status + "」" ) ;
				builder.Append( "\n" );
				builder.Append("region_id:「"+GameStateManager.mUserData.mValue.region_id+"」");
				builder.Append( "\n" );
				builder.Append("region_group:「");
				RegionGroupData[] regionGroups = RegionGroupDataManager.GetFromRegionId( GameStateManager.mUserData.mValue.region_id ) ;
				if( regionGroups != null ) {
					for( int i = 0; i < regionGroups.Length ; ++i ) {
						if( i > 0 ) builder.Append( "," ) ;
						builder.Append( regionGroups[ i ].region_group.ToString() );
					}
				}
				builder.Append("」");
				builder.Append( "\n" );
			}
			// The label is inset 10 pixels inside the box.
			box_rect.x += 10f;
			box_rect.width -= 10f;
			GUI.Label(box_rect , builder.ToString() , m_style ) ;
		}
	}
}
