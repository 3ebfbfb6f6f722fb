using UnityEngine;

public class RaidBossPlayer : MonoBehaviour
{
	public void Init( CareerRaidsData raids_data )
	{
		if( raids_data == null ) return;

		// PcFootballerDataとCareerRaidsDataとでポジションの持ち方が違うので
		AdvertisePlayerSetting player = gameObject.GetComponent<AdvertisePlayerSetting>();
		// Position comes from the footballer master data, not from the raid data. Keepers get the
		// keeper uniform in place of the field one.
		CommonFootballerData _data = PcFootballerDataManager.Get(raids_data.pc_footballer_id);
		bool keeper = false;
		if( _data.position_id == (A.FootballerPosition)PositionId.GK ) keeper = true;

		// 装備情報をCareerRaidsDataが持つGK装備と、FIELD PLAYER装備で決定
		UniformAvatarInfomation ava = new UniformAvatarInfomation();
		ava.CopyFrom(raids_data.field_uniform);
		if( keeper == true ) ava.CopyFrom(raids_data.keeper_uniform);

		player.SetPlayer(raids_data.pc_footballer_id,ava, !keeper);

		// アバターのスケールを等倍に戻す
		if( player.m_Player != null )
		{
			// Find returns null if the avatar child is absent, which the
			// null check below handles.
			Transform avatar = player.m_Player.transform.Find(PlayerAvatar.AvatarController.NAME_AVATAR);
			if( avatar != null )
			{
				avatar.localScale = new Vector3( 1,1,1);
			}
		}
		// Recursively moves the whole hierarchy onto the "Field Player" layer so that the player
		// cameras render it.
		setLayerNameChildren(this.gameObject,"Field Player");
	}

	/// <summary>
	/// Sets the name of the layer children.
	/// </summary>
	/// <param name="g">The game object.</param>
	/// <param name="layer_name">Layer name.</param>
	private static void setLayerNameChildren( GameObject g, string layer_name )
	{
		g.layer = LayerMask.NameToLayer( layer_name );
		foreach (Transform transform in g.transform)
		{
			setLayerNameChildren(transform.gameObject, layer_name);
		}
	}

	/// <summary>
	/// アバター対応に伴い、コンポーネントの削除を追加.
	/// iTweenが付いている場合は停止する
	/// </summary>
	public void Exit()
	{
		// リソースの削除
		var player = this.gameObject.GetComponent<AdvertisePlayerSetting>();
		// Expects an AdvertisePlayerSetting on the same object, just as Init does.
		player.ReleasePlayer();

		// iTween関連の削除
		var itween = this.gameObject.GetComponent<iTween>();
		// Stops any running iTween so tweens do not keep driving a released player.
		if(itween)
		{
			iTween.Stop(this.gameObject);
		}

	}
}
