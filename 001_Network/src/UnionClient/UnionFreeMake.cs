/*
 * Creates a guild from the screen shown to users who belong to none. OnClickMake checks the name
 * and then the comment, and shows a dialog for the first check that fails. Otherwise it builds
 * field and keeper uniforms and the emblem from the first initial items and sends the sign-up
 * through UnionMessenger. Update then waits until the messenger is no longer connecting and moves
 * to the guild top on success.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UnionClient
{
	// メンバー加入なし：ギルド作成
	public class UnionFreeMake : MonoBehaviour
	{
		private enum State
		{
			NONE,
			SIGN_UP_WAIT,	// 作成の応答待ち
		}

		// エラー文言（UnionUtility.TextCheckResult の順）
		private static readonly string[] CHECK_RESULT_MSG_ID_TABLE = {
			null,
			"MSG_USERSETTINGS_D_ERROR",
			"MSG_COMMON_NGWORD",
			"MSG_COMMON_D_NGWORD_02",
		};

		// ===============================================================================
		// OBJECT
		// ===============================================================================
		public InputField e_InputUnionName = null;
		public InputField e_InputComment = null;
		public Button e_ButtonMake = null;

		// ==============================================================================
		private State m_state = State.NONE;

		// シーン
		private UnionScene m_unionScene = null;

		// ==============================================================================
		void Awake()
		{
			if (e_ButtonMake != null)
			{
				e_ButtonMake.onClick.AddListener(OnClickMake);
			}
		}

		public void Init(UnionScene union_scene)
		{
			m_unionScene = union_scene;
			// Init also clears a pending wait, so a screen that is entered again during a request
			// accepts taps again.
			m_state = State.NONE;
		}

		// 作成ボタン：名前とコメントを確かめてギルドを作る
		public void OnClickMake()
		{
			// While a sign-up is pending, further taps do nothing, so one press sends one request.
			if (m_state != State.NONE) {
				return;
			}

			Sound.PlayDecideSE();

			string union_name = e_InputUnionName.text;
			string comment = e_InputComment.text;
			UnionUtility.TextCheckResult result = UnionUtility.CheckUnionNameText(union_name);
			if (result == UnionUtility.TextCheckResult.OK) {
				// The comment is checked only when the name passes, so the dialog reports the
				// name's error first.
				result = UnionUtility.CheckUnionCommentText(comment);
			}
			if (result != UnionUtility.TextCheckResult.OK) {
				// The message id is picked by the result's integer value, so the table's order
				// must follow TextCheckResult.
				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change(CHECK_RESULT_MSG_ID_TABLE[(int)result]), BaseDialog.ButtonType.Ok, (dialog, button) => { });
				return;
			}

			// 国籍はクラブの国籍、言語は指定なし、エンブレムとユニフォームは初期アイテムの先頭
			FieldGuildUniformItems field = new FieldGuildUniformItems();
			// The second argument picks the uniform part, 1 to 5 for shirt through gloves, and the
			// third selects field (0) or keeper (1) items.
			field.shirt_guild_item_id = initialItemId(GuildItemCategory.UNIFORM, 1, 0);
			field.pants_guild_item_id = initialItemId(GuildItemCategory.UNIFORM, 2, 0);
			field.socks_guild_item_id = initialItemId(GuildItemCategory.UNIFORM, 3, 0);
			field.shoes_guild_item_id = initialItemId(GuildItemCategory.UNIFORM, 4, 0);
			field.gloves_guild_item_id = initialItemId(GuildItemCategory.UNIFORM, 5, 0);
			KeeperGuildUniformItems keeper = new KeeperGuildUniformItems();
			keeper.shirt_guild_item_id = initialItemId(GuildItemCategory.UNIFORM, 1, 1);
			keeper.pants_guild_item_id = initialItemId(GuildItemCategory.UNIFORM, 2, 1);
			keeper.socks_guild_item_id = initialItemId(GuildItemCategory.UNIFORM, 3, 1);
			keeper.shoes_guild_item_id = initialItemId(GuildItemCategory.UNIFORM, 4, 1);
			keeper.gloves_guild_item_id = initialItemId(GuildItemCategory.UNIFORM, 5, 1);

			UnionMessenger.Instance.GuildSignUp(union_name, field, keeper,
				GameStateManager.mUserData.mValue.nationality_id ?? 0,
				UnionUtility.LANGUAGE_ID_ALL_OK,
				initialItemId(GuildItemCategory.EMBLEM, 0, 0),
				0,
				comment,
				null);
			m_state = State.SIGN_UP_WAIT;
		}

		void Update()
		{
			if (m_state != State.SIGN_UP_WAIT || UnionMessenger.Instance.IsConnect()) {
				return;
			}
			// The state returns to NONE before the status is checked, so after any failure the
			// button works again.
			m_state = State.NONE;
			// 作成できた（既に所属していた場合も含む）ならギルドのトップへ
			if (UnionMessenger.Instance.mStatusCode == Network.StatusCode.SUCCESS ||
				UnionMessenger.Instance.mStatusCode == Network.StatusCode.GUILD_ALREADY_BELONGS) {
				m_unionScene.GoToUnionTop();
			}
		}

		// 初期アイテムの先頭のID（なければ0）
		private static int initialItemId(GuildItemCategory category, int parts, int player)
		{
			// Only the first entry of the list is used; a null or empty list yields 0, and that 0
			// is what gets sent for the slot.
			List<GuildInitialItemStacksData> stacks = GuildInitialItemStacksDataManager.MakeList((int)category, parts, player);
			return (stacks != null && stacks.Count > 0) ? stacks[0].guild_item_id : 0;
		}
	}
}
