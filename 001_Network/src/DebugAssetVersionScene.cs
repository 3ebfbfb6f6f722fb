/*
 * Lists the asset bundle ids and versions stored in save data, with their file names, in two
 * columns of up to 17 rows on the chosen page.
 */
using UnityEngine;

public class DebugAssetVersionScene : MonoBehaviour
{
	private int	pageNo ;
	private int ONE_LINE_NUM = 17 ;
	void Start()
	{
        SaveDataManager.GetInstance();
	}

	void Update ()
	{
		
	}
	
	void OnGUI()
	{
		if( gameObject.activeSelf )
		{
			Canvas canvas = GameObject.Find( "AssetVersion/Canvas" ).GetComponent<Canvas>() ;
			Rect rect = canvas.pixelRect ;
			Rect box_rect = new Rect( 0, (float)rect.yMax-300.0f, 400.0f, 300.0f )	;
			GUI.Box( box_rect,"") ;

			System.Text.StringBuilder		builder = new System.Text.StringBuilder();
			builder.Append( "Asset Version\n" );
			builder.Append( "ID: Version: FileName\n" );
			int lineCount = 0;
			// Each page covers 34 entries, so page 2 starts at entry 68. The second column carries
			// on from where the first stopped.
			int pos = pageNo * ONE_LINE_NUM * 2;
			for( int j = 0 ; j < 2 ; j++ ) {
				while( pos < SaveDataManager.GetAssetBundleNum()) {
					int id = SaveDataManager.GetAssetBundleId(pos);
					int version = SaveDataManager.GetAssetBundleVersion(pos);
					AssetBundleData data = AssetBundleDataManager.debugGetData(id);
					// Listing stops at the first id with no bundle data. The second column then
					// hits the same entry and stops as well.
					if (data == null) {
						break;
					}
					builder.Append( id ) ;
					builder.Append( ": " ) ;
					builder.Append( version ) ;
					builder.Append( ": " ) ;
					builder.Append( data.file_name ) ;
					builder.Append( "\n" ) ;
					pos++;
					lineCount++;
					if (lineCount >= ONE_LINE_NUM) {
						lineCount = 0;
						break;
					}
				}
				// Each column is drawn separately. The next one starts two newlines down so its
				// rows line up under the two header lines, and it sits 190 pixels further right.
				box_rect.x += 10 ;
				box_rect.width -= 10f ;
				GUI.Label( box_rect , builder.ToString() ) ;
				box_rect.x += 180 ;
				builder = new System.Text.StringBuilder();
				builder.Append( "\n" ) ;
				builder.Append( "\n" ) ;
			}
		}
	}

	public void SetPageNo( int page )
	{
		pageNo = page ;
	}
}
