/*
 * When Awake runs, registers this object with the SceneChanger singleton under CTOC_POSTPLAY, then
 * calls ActivateScene(false, false).
 */
using UnityEngine;

/// <summary>
/// 継続率改善　UIセリフ・エフェクト再生
/// </summary>
public class CtoC_PostPlayScene : SceneBaseForCut
{
	#region Unity lifecycle

	public new void Awake ()
	{
		SceneChanger.Instance.SetSceneObject (
				SceneChanger.SceneName.CTOC_POSTPLAY
				, this);
		ActivateScene (false, false);
	}

	#endregion
}
