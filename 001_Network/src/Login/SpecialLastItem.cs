/*
 * Shows a footballer's rendered portrait in ePlayerImage. createTexture builds a temporary avatar
 * from the player's common data and dresses it in the user's field or keeper uniform according to
 * position. It then hides the avatar and queues an icon render. setFaceImage receives that
 * texture, switches the player window on and the item window off, and destroys the avatar held in
 * m_avatar. Update keeps the image enabled only while it has a texture, so Clear hides it by
 * nulling the texture.
 */
using UnityEngine;
using Login;
using UnityEngine.UI;
using PlayerAvatar;

namespace Login
{
	public class SpecialLastItem : MonoBehaviour{

		public LoginBonusScene eLoginBonusScene;
		public LoginBonusWindow eLoginBonusWindow;
		public Image ePlayerWindow;
		public RawImage ePlayerImage;
		public Image eItemWindow;
		public RawImage eItemImage;
		public Text eLastText;
		private AvatarController m_avatar;

		// Use this for initialization
		void Awake()
		{
			// Starts disabled so an empty RawImage draws nothing until a texture is assigned;
			// Update re-enables it once one arrives.
			if(ePlayerImage != null) {
				ePlayerImage.enabled = false;
			}
		}

		void OnApplicationQuit()
		{
			Destroy (this);
		}
		
		// Update is called once per frame
		void Update () {

			// Checked every frame, so visibility follows the texture: setFaceImage turns the image
			// on, and Clear turns it off on the next frame.
			if (ePlayerImage != null) {
				if(ePlayerImage.texture != null) {
					ePlayerImage.enabled = true;
				} else {
					ePlayerImage.enabled = false;
				}
			}
		}



		public void Init (int index)
		{
		}

		public void Clear()
		{
			// Only textures are dropped; the active state of ePlayerWindow and eItemWindow is left
			// as it was.
			if (ePlayerImage != null) {
				ePlayerImage.texture = null;
			}
			if (eItemImage != null) {
				eItemImage.texture = null;
			}
		}

		/// <summary>
		/// The work finishes asynchronously in setFaceImage, and m_avatar carries the avatar until
		/// then; null data returns before any avatar is created.
		/// </summary>
		private void createTexture(OwnedFootballerData playerData)
		{
			if (playerData == null) {
				return;
			}

			AvatarInfomation avatarInfomation = new AvatarInfomation ();
			avatarInfomation.SetInfomation (playerData.commonData.GetPersonAvatarInfomation ());

			UniformAvatarInfomation uniformAvatarInfomation = new UniformAvatarInfomation ();
			// DF, MF and FW share the field uniform with number 10, and GK uses the keeper uniform
			// with number 1; any other position id leaves the uniform unset.
			switch (playerData.commonData.position_id)
			{
			case (A.FootballerPosition)PositionId.DF:
			case (A.FootballerPosition)PositionId.MF:
			case (A.FootballerPosition)PositionId.FW:
				uniformAvatarInfomation.shirt_id = GameStateManager.mUserData.mValue.field_uniform_items.shirt_item_id;
				uniformAvatarInfomation.pants_id = GameStateManager.mUserData.mValue.field_uniform_items.pants_item_id;
				uniformAvatarInfomation.socks_id = GameStateManager.mUserData.mValue.field_uniform_items.socks_item_id;
				uniformAvatarInfomation.shoes_id = GameStateManager.mUserData.mValue.field_uniform_items.shoes_item_id;
				uniformAvatarInfomation.gloves_id = GameStateManager.mUserData.mValue.field_uniform_items.gloves_item_id;
				avatarInfomation.SetInfomation(uniformAvatarInfomation, GameStateManager.mBodyTextureManager.GetFeildPlayerBodyTexture(false));
				avatarInfomation.uniformNumber = 10;
				break;
			case (A.FootballerPosition)PositionId.GK:
				uniformAvatarInfomation.shirt_id = GameStateManager.mUserData.mValue.keeper_uniform_items.shirt_item_id;
				uniformAvatarInfomation.pants_id = GameStateManager.mUserData.mValue.keeper_uniform_items.pants_item_id;
				uniformAvatarInfomation.socks_id = GameStateManager.mUserData.mValue.keeper_uniform_items.socks_item_id;
				uniformAvatarInfomation.shoes_id = GameStateManager.mUserData.mValue.keeper_uniform_items.shoes_item_id;
				uniformAvatarInfomation.gloves_id = GameStateManager.mUserData.mValue.keeper_uniform_items.gloves_item_id;
				avatarInfomation.SetInfomation(uniformAvatarInfomation, GameStateManager.mBodyTextureManager.GetGoalKeeperBodyTexture(false));
				avatarInfomation.uniformNumber = 1;
				break;
			}
			// Parented without keeping world position, then set invisible and moved to y -1000 so
			// it stays out of view while it waits for the render.
			m_avatar = AvatarController.Create (avatarInfomation, true, false);
			m_avatar.transform.SetParent (this.transform, false);
			m_avatar.PlayAnimation (AnimationId.F_Halfspeed);

			m_avatar.gameObject.name = playerData.commonData.name;
			m_avatar.SetVisible(false);
			Transform avatar_t = m_avatar.GetComponent<Transform>();
			avatar_t.localPosition = new Vector3(0f, -1000f, 0f);

			RenderPlayer.RenderSetting rs = new RenderPlayer.RenderSetting();
			rs.mMotion = "StatusStandA";
			rs.mMotionNormalizedTime = 0f;
			rs.mCameraType = RenderPlayer.CameraType.ICON;
			rs.mSize = RenderPlayer.ResolutionSize.SIZE_256;
			// Queued at LAST priority with a 256 icon camera on the StatusStandA pose at its first
			// frame; the texture comes back through setFaceImage.
			RenderPlayer.mInstance.RenderRequest(m_avatar,rs, new RenderPlayer.SetImageCallBack(this.setFaceImage), false, RenderPlayer.Priority.LAST);
		}

		private void setFaceImage(Texture2D _texture)
		{
			if (ePlayerWindow != null) {
				ePlayerWindow.gameObject.SetActive (true);
			}
			if (eItemWindow != null) {
				eItemWindow.gameObject.SetActive (false);
			}

			if (ePlayerImage != null) {
				ePlayerImage.texture = _texture;
			}

			gameObject.SetActive (true);

			// The avatar is needed only to produce the texture, so it is cleaned and destroyed
			// here; the null check skips this when no avatar is held.
			if(m_avatar != null) {
				m_avatar.CleanAvatar(AvatarController.AccessFlag.Normal);
				Destroy (m_avatar.gameObject);
				m_avatar = null;
			}
		}
	}
}
