/*
 * Keeps a static, class-wide list of the API calls passed to AddApi, at most 15 of them, and draws
 * them newest first in a text area down the right edge of the ApiList canvas.
 */
using UnityEngine;
using System.Collections.Generic ;

public class DebugApiListScene : MonoBehaviour
{
	private struct ApiTable
	{
		public ApiTable( string p1, string p2 )
		{
			name = p1 ;
			param = p2 ;
		}
		public string		name ;
		public string		param;
	} ;

	static int apiListMax = 0;
	static List<ApiTable>		debugApiList = new List<ApiTable>();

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
			Canvas canvas = GameObject.Find( "ApiList/Canvas" ).GetComponent<Canvas>() ;
			Rect rect = canvas.pixelRect ;
			Rect box_rect = new Rect((float)rect.xMax-400.0f, 100.0f, 400.0f, rect.yMax - 100.0f)	;
			GUI.Box( box_rect,"") ;
			System.Text.StringBuilder		builder = new System.Text.StringBuilder();
			builder.Append( "API Send List\n\n" );
			// Walks the list backwards so the most recent call is listed first.
			for( int i = debugApiList.Count - 1 ; i >= 0 ; i-- ) {
				builder.Append( "API_Name: " );
				builder.Append( debugApiList[i].name );
				builder.Append( "\n" );

				builder.Append( "Param: " );
				builder.Append( debugApiList[i].param );
				builder.Append( "\n" );
			}
			box_rect.x = box_rect.x + 10;
			box_rect.width -= 10f ;
			GUI.TextArea( box_rect , builder.ToString() );
		}
	}

	public void AddApi( string name , string param )
	{
		ApiTable api = new ApiTable( name, param );
		debugApiList.Add( api );
		// Adding a 16th entry removes the oldest one at index 0, so only the last 15 calls are
		// kept.
		if( debugApiList.Count > 15 ) {
			debugApiList.RemoveAt( 0 );
		}
	}
}
