/*
 * Once a second, writes a report to eDrawText covering ten Text components, labeled by the
 * matching mName entries. For each it gives the preferred width and height, and the width divided
 * by the character count. Both arrays need at least ten entries.
 */
using UnityEngine;
using UnityEngine.UI;

//  テスト中。

public class TestFontSize : MonoBehaviour {


	private static int TEXT_PATTERN_NUM;
	//	静的
	private string[] mName = new string[]{ "Text_20half", "Text_20", "Text_26half", "Text_26", "Text_30half", "Text_30", "Text_36half", "Text_36", "Text_40half", "Text_40" };
	public Text[]	eText = new Text[ 10 ];

	//	出力表示
	public Text		eDrawText = null;
	float              mUpdateTime;
	
	// Use this for initialization
	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {
        mUpdateTime -= Time.deltaTime;

        // mUpdateTime starts at zero, so the first report appears on the first frame and then
        // every second.
        if ( 0.0f >= mUpdateTime )
        {
            mUpdateTime = 1.0f;

            eDrawText.text = string.Empty;
            string work_String = string.Empty;
            for( int i = 0; i < 10; ++i )
            {
               work_String += mName[i];
               work_String = work_String + " w=" + eText[ i ].preferredWidth;
               work_String = work_String + " h=" + eText[ i ].preferredHeight;
               // For example, a text with a preferred width of 200 and 10 characters gives an
               // average of 20.
               work_String = work_String + " 幅の平均=" + ( eText[ i ].preferredWidth / eText[ i ].text.Length );

               // Even indices end with a separator and odd ones with a newline, so the ten entries
               // print as five lines of two.
               if( 0 == ( i % 2 ) )
               {
                   work_String = work_String + " --- ";
               }
               else 
               {
                   work_String = work_String + "\n";
               }
            }
            eDrawText.text = work_String;
 
        }

    }
}
