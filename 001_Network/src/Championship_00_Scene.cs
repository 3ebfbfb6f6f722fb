/*
 * Registers itself with SceneChanger under CHAMPIONSHIP_00 and offers a static helper that sets a
 * podium player's avatar face to a smile.
 */
using UnityEngine;

/// <summary>
/// 優勝演出の最初のシーン(Championship_00). 優勝した選手の表情をここで決める.
/// </summary>
public class Championship_00_Scene : SceneBaseInMenuCommon
{
	void Awake()
	{
		SceneChanger.Instance.SetSceneObject(SceneChanger.SceneName.CHAMPIONSHIP_00, this);
	}

	/// <summary>
	/// 表彰台に立つ選手を笑顔にする
	/// </summary>
	public static void SetFaceLookChampPlayer(AdvertisePlayerSetting player)
	{
		// Missing settings, a missing player object or no AvatarController leave the face
		// unchanged.
		if (player == null || player.m_Player == null)
		{
			return;
		}
		PlayerAvatar.AvatarController avatar = player.m_Player.GetComponent<PlayerAvatar.AvatarController>();
		if (avatar != null)
		{
			avatar.SetFaceLook(PlayerAvatar.AvatarDefine.FaceLookType.SMILE, null);
		}
	}
}
