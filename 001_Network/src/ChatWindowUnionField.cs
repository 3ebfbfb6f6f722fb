/*
 * Shows the player's guild chat room as a single entry with the guild name, emblem, nationality
 * image, unread count and the room's latest timestamp. OnEnable resets every part and starts a
 * coroutine that loads the images. Initialize then decides whether the not-found text shows and
 * refreshes the unread count and timestamp through UpdateInfo. The public methods return at once
 * while the component is not active and enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ChatWindowUnionField : MonoBehaviour {

	// パラメータ
	[SerializeField]
	public Text e_TextUnionNotFound;
	[SerializeField]
	public Text e_TextTitle;
	[SerializeField]
	public ChatWindowFriendObject e_UnionObject;

	// プロパティ
	private bool isEntryUnion
	{
		get { return (GameStateManager.mUserData.mValue.guild_id > 0); }
	}

	private ChatRoomData roomData
	{
		// The guild room is looked up by the user's guild chat room number rather than by the
		// current room.
		get { return Singleton<ChatData>.Instance.GetRoom(GameStateManager.mUserData.mValue.guild_chat_room_no); }
	}

	private void Awake()
	{
		UnselectPanel();
	}

	private void OnEnable()
	{
		initializeWindow();
	}

	private void OnDisable()
	{
	}

	private void Update()
	{
			
	}

	public void Initialize(bool is_view)
	{
		// Runs after OnEnable's reset has hidden this text, so the argument decides its final
		// state.
		e_TextUnionNotFound.gameObject.SetActive(!is_view);

		UpdateInfo();
	}

	#region PublicFunctions
	public void SelectPanel()
	{
		if (!isActiveAndEnabled)
		{
			return;
		}
		e_UnionObject.e_Aura.SetActive(true);
	}

	public void UnselectPanel()
	{
		if (!isActiveAndEnabled)
		{
			return;
		}
		e_UnionObject.e_Aura.SetActive(false);
	}

	public void ClearAraival()
	{
		if (!isActiveAndEnabled)
		{
			return;
		}
		// The unread count sets both the badge's visibility and its number; a count of zero hides
		// the badge.
		var val = roomData.Unread;
		e_UnionObject.e_NewAraival.SetActive(val > 0);
		e_UnionObject.e_TextNewArrival.text = A.CommonUtil.Format(TextDataManager.Change("MSG_CHAT_B_NEWMSG"), new object[] { val.ToString() });
	}

	public void UpdateInfo()
	{
		if (!isActiveAndEnabled)
		{
			return;
		}
		
		updatePage();
		updateTime();
	}
	#endregion

	#region PrivateFunctions
	public void initializeWindow()
	{
		this.e_TextUnionNotFound.text = TextDataManager.Change("MSG_CHAT_T_NOUNION");
		this.e_TextUnionNotFound.gameObject.SetActive(false);

		this.e_TextTitle.text = TextDataManager.Change("MSG_CHAT_T_UNIONFRAME");

		// 初期化しておく
		e_UnionObject.e_Emblem.SetActive(false);
		e_UnionObject.e_Nationality.SetActive(false);
		// A null guild name is shown as empty text.
		this.e_UnionObject.e_TextClubName.text = A.CommonUtil.Format(TextDataManager.Change("MSG_CHAT_T_FRIENDNAME"), new object[] { GameStateManager.mUserData.mValue.guild_name ?? string.Empty });
		
		e_UnionObject.e_TextLastLoginBase.SetActive(false);
		e_UnionObject.e_TextLastLogin.gameObject.SetActive(false);
		e_UnionObject.e_NewAraival.SetActive(false);
		e_UnionObject.e_Aura.SetActive(false);
		e_UnionObject.gameObject.SetActive(true);
		// テクスチャの更新。
		if (updateTexture() != null)
		{
			StopCoroutine(updateTexture());
		}
		// The emblem is set in the coroutine's first frame and the nationality image one frame
		// later.
		StartCoroutine(updateTexture());
	}

	public IEnumerator updateTexture()
	{
		e_UnionObject.e_Emblem.SetActive(true);
		var gcd = GuildItemsDataManager.Get(GameStateManager.mUserData.mValue.guild_emblem_guild_item_id);
		// Without guild item data for the emblem id, the emblem is activated but its image is left
		// unchanged.
		if (null != gcd) {
			GameCommonManager.ChangeImage(e_UnionObject.e_Emblem, gcd.LoadIcon(), false);
		}
		yield return null;
		e_UnionObject.e_Nationality.SetActive(true);
		GameCommonManager.SetNationalityImage(e_UnionObject.e_Nationality, GameStateManager.mUserData.mValue.guild_nationality_id, true);
	}

	private void updatePage()
	{
		e_UnionObject.gameObject.SetActive(true);

		var val = roomData.Unread;
		e_UnionObject.e_NewAraival.SetActive(val > 0);
		e_UnionObject.e_TextNewArrival.text = A.CommonUtil.Format(TextDataManager.Change("MSG_CHAT_B_NEWMSG"), new object[] { val.ToString() });
	}

	private void updateTime()
	{
		e_UnionObject.e_TextLastLoginBase.SetActive(true);
		e_UnionObject.e_TextLastLogin.gameObject.SetActive(true);
		// The last-login label shows the room's timestamp text.
		e_UnionObject.e_TextLastLogin.text = A.CommonUtil.Format(TextDataManager.Change("MSG_CHAT_T_FRIENDLOGINDAY"), new object[] { roomData.TimeStampText });
	}
	#endregion
}
