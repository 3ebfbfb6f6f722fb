/*
 * Sets up one player avatar for a scene. Init dresses it through AdvertisePlayerSetting, strips
 * its Rigidbody, optionally swaps in an animator controller loaded from a local asset bundle, and
 * recentres the avatar. Exit releases the player and stops any iTween on the object.
 */
using UnityEngine;

[RequireComponent (typeof(Animator))]
public class HardChaserPlayer : MonoBehaviour {

    private readonly string ANIME_PATH = "animator_hardchaser";

    /// <summary>
    /// 選手タイプ
    /// </summary>
    public enum PositionType
    {
        NONE = 0,
        DEFENDER,
        ATTACKER,
        GOALKEEPER,
    }

    public PositionType e_PositionType;
    public string       e_AnimationName;
    public Animator     e_Animator;


	private PlayerAvatar.AvatarController	m_avatar;

    /// <summary>
    /// 選手初期化
    /// </summary>
    public void Init(int _id, UniformAvatarInfomation _uniform = null, bool _use_own_team = true)
    {
        var is_shirt_back = true;
        if ( e_PositionType == PositionType.GOALKEEPER )
        {
            is_shirt_back = false;
        }

        var setting = gameObject.GetComponent<AdvertisePlayerSetting>();

        // サムネイル画像から情報を持ってきた場合のものと、装備からサムネイルに情報持ってきたものを分けて処理
        if( _use_own_team ){
            setting.e_PositionIndex = _id;
            setting.SetPlayer(0, GameStateManager.mUserData.mValue.field_uniform, is_shirt_back);
        }else{
            setting.SetPlayer(_id, _uniform, is_shirt_back);
        }

		m_avatar          = this.transform.GetComponentInChildren<PlayerAvatar.AvatarController>();
		if (m_avatar != null)
        {
            var rigitbody = m_avatar.GetComponent<Rigidbody>();
            if (rigitbody != null)
            {
                Destroy(rigitbody);
            }
		}
		
		// ANIME_PATH is a non-empty constant, so only e_AnimationName decides whether a controller
		// is loaded; a missing bundle or asset leaves the current controller in place.
		if( !string.IsNullOrEmpty(ANIME_PATH) && !string.IsNullOrEmpty(e_AnimationName) )
		{
			AssetBundle	resource	= AssetBundleLoader.mInstance.LoadAssetBundleFromLocal( ANIME_PATH );
			if( resource != null )
			{
				RuntimeAnimatorController	anim	= resource.LoadAsset( e_AnimationName, typeof(RuntimeAnimatorController) ) as RuntimeAnimatorController;
				if( anim != null && e_Animator != null )
				{
					e_Animator.runtimeAnimatorController	= anim;
					// Rebind makes the animator bind the new controller to the current avatar
					// hierarchy.
					e_Animator.Rebind();
				}
			}
		}
	
		PositionReset();
    }

    /// <summary>
    /// 終了化
    /// </summary>
    public void Exit()
    {
		gameObject.GetComponent<AdvertisePlayerSetting>().ReleasePlayer();
		iTween	tween	= gameObject.GetComponent<iTween>();
		if( tween )
		{
			iTween.Stop(gameObject);
		}
    }

	public void PositionReset()
	{
		// Re-queries the avatar instead of relying on the field cached by Init.
		m_avatar          = this.transform.GetComponentInChildren<PlayerAvatar.AvatarController>();
		if( m_avatar != null )
		{
	        Transform avatarTransform = m_avatar.transform;
	        avatarTransform.localPosition = new Vector3();
	   }
	}
}
