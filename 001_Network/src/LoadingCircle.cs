/*
 * A persistent singleton loading indicator. When none exists, Instance instantiates the Resources
 * prefab. For an active prefab, Unity runs Awake during Instantiate, which registers the instance
 * so the same call returns it. Any later copy destroys itself in Awake. SetProgress shows a
 * localized percentage.
 */
using UnityEngine;

public class LoadingCircle : MonoBehaviour {

    static readonly string PREFAB_NAME = "Common/GUI/LoadingCircle";
    static LoadingCircle m_instance = null;

    public static LoadingCircle Instance
    {
        get 
        {
            if ( m_instance == null )
            {
                Object obj = Resources.Load( PREFAB_NAME );

                GameObject.Instantiate( obj );
            }
            return m_instance;
        }
    }

    void Awake()
    {
        if( m_instance != null )
        {
            Destroy( gameObject );
            return;
        }

		DontDestroyOnLoad( gameObject );
        m_instance = this;
    }

    public UnityEngine.UI.Text e_percentText;
    public void SetProgressActive( bool flg ) { e_percentText.gameObject.SetActive( flg ); }
    public void SetProgress( int percent ) { e_percentText.text = TextDataManager.Change("MSG_LOADING_T_PERCENT").Fmt( percent ); }
}
