/*
 * Places a player avatar under this object for an advertising scene so that this object's Animator
 * drives it. SetPlayer builds the avatar only when none exists. Id 0 copies the team's field
 * player or goalkeeper. Other ids build one from footballer data. If neither works, a dummy avatar
 * with uniform textures is made. InitPlayerSetting then shows its meshes, parents it here, matches
 * the transform and rebinds the Animator. ReleasePlayer tears it down again and clears m_Player,
 * which marks whether a player exists.
 */
using UnityEngine;
using PlayerAvatar;

[RequireComponent(typeof(Animator))]
public class AdvertisePlayerSetting : MonoBehaviour {

	/// <summary>
	/// Index into the team's field players; also sets the default uniform number in createPlayer.
	/// </summary>
	public int e_PositionIndex;

	public GameObject  m_Player;
	Animator m_pre_animator = null;

	private string		m_name;		//!< プレイヤー名

	/// <summary>
	/// プレイヤーの破棄
	/// </summary>
	public void ReleasePlayer ()
	{
		if (m_Player)
		{	
			//Animatorの破棄
			Destroy (m_Player.GetComponent<Animator> ());

			Animator curr = m_Player.GetComponent<Animator> ();
			// Uses the Animator recorded by InitPlayerSetting, rebinding it only when one was
			// recorded.
			curr = m_pre_animator;
			if (curr != null) {
				curr.Rebind ();
			}

			//アバターを破棄
			if (m_avatar) {
				//アニメーションコントローラ下にあるとエラーが出る
				m_Player.transform.SetParent(m_avatar.transform);
				// Only avatars built through the controller reach here; copied players leave
				// m_avatar null and are destroyed directly.
				m_avatar.CleanAvatar(AvatarController.AccessFlag.Normal);
				Destroy(m_avatar.gameObject);
				m_avatar = null;
			} else {
				Destroy (m_Player);
			}
			m_Player = null;
		}
	}

	/// <summary>
	/// プレイヤーを指定する 
	/// </summary>
	public void SetPlayer(int _id , UniformAvatarInfomation uniform, bool is_fieldplayer, int _uniform_number = -1)
	{
		//プレイヤーが作られてない場合は作る

		if (!m_Player) {

			//_id= 0 フィールドプレイヤーからコピー
			//_id =  100とか 適当なものを指定
			bool created = false;
			if( _id == 0 )
			{
				Team team = TeamManager.FindPlayerTeam;
				if( team != null ){

					GameObject playerObj = null;
					if( is_fieldplayer == true ){

						// アニメーションを流すだけなので、存在しない場合は0番を取得して適当にごまかす
						if( team.mFieldPlayers.Length <= e_PositionIndex){
							// An out-of-range index is written back as 0, so with 3 field players
							// an index of 5 becomes 0 for later calls too.
							e_PositionIndex = 0;
						}
						playerObj = team.mFieldPlayers[e_PositionIndex].gameObject;
					}else{
						playerObj = team.mGoalKeeper.gameObject;
					}

					if( playerObj != null ){
						m_Player = AvatarController.CopyAvatar(playerObj);
						created = true;
					}
				}
			}else{
				m_avatar = createPlayer(_id , uniform, is_fieldplayer, _uniform_number );
				if( m_avatar != null ){
					m_Player = m_avatar.gameObject;
					// m_name was filled by createPlayer from the footballer data.
					m_Player.name = m_name;
					created = true;
				}
			}
			// Reached when id 0 finds no team or player object, or the footballer id is unknown.
			if (created == false) {
				m_bodyTextures = TeamManager.FastCreateUserUniformTexture (uniform.ToItemSet (), is_fieldplayer);

				UniformAvatarInfomation ua = new UniformAvatarInfomation ();
				ua.CopyFrom (uniform);
				ua.player_type = is_fieldplayer ? PlayerAvatarType.FieldPlayer : PlayerAvatarType.GoalKeeper;

				m_avatar = AvatarController.CreateDummy (ua, m_bodyTextures);
				m_Player = m_avatar.gameObject;
				m_Player.name = "DummyPlayer";
			}
		}

		//アバターの初期化
		InitPlayerSetting ();
	}

	AvatarController createPlayer(int _id , UniformAvatarInfomation uniform, bool is_fieldplayer, int _uniform_number = -1)
	{
		PcFootballerData person = null;
		person = PcFootballerDataManager.GetPcFootBaller(_id);
		// Unknown ids return null so SetPlayer falls back to a dummy.
		if (person == null) {
			return null;
		}

		m_name = person.name;

		//プレイヤーの生成
		m_bodyTextures = TeamManager.FastCreateUserUniformTexture (uniform.ToItemSet(), is_fieldplayer);
		int uniform_num = _uniform_number;
		// Goalkeepers get number 1 and field index i below 10 gets i+2, e.g. index 3 gives 4;
		// index 10 or more keeps -1.
		if( _uniform_number == -1 )
		{
			if( is_fieldplayer == false ){
				uniform_num = 1;
			}else if( e_PositionIndex < 10 ){
				uniform_num = e_PositionIndex + 2;
			}
		}
		AvatarController	ac = TeamManager.CreateAvatarCommon(	uniform_num , 
																person.GetPersonAvatarInfomation(), 
																uniform,
																m_bodyTextures, 
																gameObject.transform , 
																true, 
																false );
		if (ac == null) {
			return null;
		}
		return ac;
	}

	// アバターの初期化 
	public void InitPlayerSetting()
	{

		//メッシュの描画フラグ(MeshRenderer)
		SkinnedMeshRenderer[] smr_objs = m_Player.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		// Includes inactive children, so every skinned mesh is re-enabled.
		foreach (SkinnedMeshRenderer smr_obj in smr_objs) {
			smr_obj.enabled = true;
		}

		//ヒエラルキー
		Transform tr = m_Player.transform;
		Transform dumpyTr = gameObject.transform;
		tr.SetParent(dumpyTr);
		
		//Transformの同期
		tr.position   = dumpyTr.position;
		tr.rotation   = dumpyTr.rotation;
		// Scale is reset to one so the avatar matches this transform exactly.
		tr.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_pre_animator = m_Player.GetComponent<Animator> ();

		//リライト
			Animator m_PlayerAnim = m_Player.GetComponent<Animator>();
			// Rebinds this object's own Animator now that the avatar sits beneath it.
			m_PlayerAnim =  gameObject.GetComponent<Animator> ();
			m_PlayerAnim.Rebind ();

		m_Player.SetActive(true);
	}




	//===========================================================
	// ANIMATION
	//===========================================================

	private UnityEngine.Color32[]    m_bodyTextures;					//!< テクスチャ
	public string e_AnimationName; //!< アニメーションの名前

	AvatarController		m_avatar;		//!< アバター
}
