/*
 * Keeps a static list of the last four URL entries given to AddApiUrl and draws them in the order
 * they were added, in a box at the bottom left of the ApiUrl canvas, using rich-text colour tags.
 */
using UnityEngine;
using System.Collections.Generic ;

public class DebugApiUrlScene : MonoBehaviour
{
	private struct ApiUrlTable
	{
		public ApiUrlTable( string p1, string p2 )
		{
			name = p1;
			text = p2;
		}
		public string		name;
		public string		text;
	} ;


	static int apiListMax = 0;
	static List<ApiUrlTable>		debugApiList = new List<ApiUrlTable>();
	
	void Start ()
	{
	}
	
	void Update ()
	{
		
	}
	
	void OnGUI()
	{
		if( gameObject.activeSelf )
		{
			Canvas canvas = GameObject.Find( "ApiUrl/Canvas" ).GetComponent<Canvas>() ;
			Rect rect = canvas.pixelRect ;
			Rect box_rect = new Rect( 0f, (float)rect.yMax-160.0f, 400.0f, 160.0f)	;
			GUI.Box( box_rect,"") ;

			System.Text.StringBuilder		builder = new System.Text.StringBuilder();
			builder.Append( "<color=red>API URL INFO</color>\n" );

			for( int i = 0 ; i < debugApiList.Count ; i++ ) {
				builder.Append( string.Format( "<color=yellow>{0}</color>" , debugApiList[i].name ) );
				builder.Append( "\n" );

				builder.Append( string.Format( "{0}" , debugApiList[i].text ) );
				builder.Append( "\n" );
			}
			box_rect.x += 10 ;
			box_rect.width -= 10f ;
			GUI.Label( box_rect , builder.ToString() );
		}
	}
	
	public void AddApiUrl( string name , string text )
	{
		ApiUrlTable api = new ApiUrlTable( name, text );
		debugApiList.Add( api );
		// The fifth entry pushes out the oldest, so at most four are shown.
		if( debugApiList.Count > 4 ) {
			debugApiList.RemoveAt( 0 );
		}
	}
}
