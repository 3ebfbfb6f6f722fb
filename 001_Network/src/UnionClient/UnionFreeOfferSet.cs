/*
 * Drives the screen where a player with no guild either posts scout conditions (hoped-for
 * nationality, language, stance and an appeal comment) or withdraws a posted set. The Type given
 * to Init chooses between the two. Selections come back from select dialogs through the callback
 * methods, which update the ids and refresh the matching labels. Sending a request moves m_state
 * out of NONE, and Update then polls UnionMessenger each frame until it is no longer connecting
 * and shows a success or already-belongs dialog. Every click handler ignores input until m_state
 * is back to NONE. Init must be called first, since it seeds the ids, builds the labels and picks
 * which panel object is visible.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnionClient
{
	// メンバー加入なし：ギルドスカウト申請
	public class UnionFreeOfferSet : MonoBehaviour
	{
		// ==============================================================================
		private enum State
		{
			/// <summary>
			/// NONE accepts input; SET_OFFER and CANCEL_OFFER mean a request has been sent and
			/// Update is waiting for its reply.
			/// </summary>
			NONE,
			SET_OFFER,
			CANCEL_OFFER,

			NUM,
		}

		public enum Type
		{
			/// <summary>
			/// Fixed by Init for the life of the screen; it selects which of the two panel objects
			/// is active and which labels the update methods write.
			/// </summary>
			SET_OFFER,
			CANCEL_OFFER,
		}

		// ===============================================================================
		// LABEL(タイトル)
		// ===============================================================================
		public Text e_TextTitle = null;
		public CampaignTelopScroll e_CampaignTelop = null;
		
		// ===============================================================================
		// TEXT(application)
		// ===============================================================================
		// 申請時
		public GameObject e_SetOfferObj = null;
		public Text e_SetSubTextTitle = null;
		public Text e_SetPlayNationalityTextTitle = null;
		public Text e_SetPlayNationalityButtonText = null;
		public Text e_SetLanguageTextTitle = null;
		public Text e_SetLanguageButtonText = null;
		public Text e_SetPlayStanceTextTitle = null;
		public Text e_SetPlayStanceButtonText = null;
		public Text e_SetAppealCommentTitle = null;
		public InputField e_SetAppealComment = null;
		public Text e_SetAppealCommentPlaceholderText = null;

		public Text e_SetOfferButtonText = null;

		// 申請取り消し時
		public GameObject e_CancelOfferObj = null;
		public Text e_CancelSubTextTitle = null;
		public Text e_CancelPlayNationalityTextTitle = null;
		public Text e_CancelPlayNationalityText = null;
		public Text e_CancelLanguageTextTitle = null;
		public Text e_CancelLanguageText = null;
		public Text e_CancelPlayStanceTextTitle = null;
		public Text e_CancelPlayStanceText = null;
		public Text e_CancelAppealCommentTextTitle = null;
		public Text e_CancelAppealCommentText = null;
		public Text e_CancelOfferButtonText = null;

		private State m_state = State.NONE;
		
		private Type m_type = Type.SET_OFFER;

		private UnionScene m_unionScene = null;

		/// <summary>
		/// The three ids are seeded in Init from the user's data and the default stance, or from
		/// the posted conditions in cancel mode, then changed by the select dialog callbacks.
		/// </summary>
		private int m_selectNationalityId = 0; // 国籍
		private int m_selectLanguageId = 0; // 言語
		private int m_selectStanceId = 0; // スタイル
		/// <summary>
		/// Set by any change to the comment field and cleared at the end of setOfferInit. It makes
		/// isEdit report true even if the text ends up equal to the default.
		/// </summary>
		private bool m_isEdit = false;
		/// <summary>
		/// Only updated when editing ends, so it can lag behind the field's text while the user is
		/// typing.
		/// </summary>
		private string m_appealComment = string.Empty; // コメント
		
		private static int DEFAULT_GUILD_SCOUT_STANCE_ID;

		// ==============================================================================

		void Update()
		{
			UnionMessenger mes = UnionMessenger.Instance;

			switch (m_state)
			{
			case State.SET_OFFER:
				// Nothing happens until the messenger reports no connection in progress. The state
				// then returns to NONE whatever the status code, and codes other than SUCCESS and
				// GUILD_ALREADY_BELONGS show no dialog.
				if (!mes.IsConnect()) {
					if (mes.mStatusCode == Network.StatusCode.SUCCESS) {
						setOfferDialog();
					} else if (mes.mStatusCode == Network.StatusCode.GUILD_ALREADY_BELONGS) {
						belongDialog ();
					}
					
					m_state = State.NONE;
				}
				break;
			case State.CANCEL_OFFER:
				if (!mes.IsConnect()) {
					if (mes.mStatusCode == Network.StatusCode.SUCCESS) {
						deleteOfferDialog();
					} else if (mes.mStatusCode == Network.StatusCode.GUILD_ALREADY_BELONGS) {
						belongDialog ();
					}
					
					m_state = State.NONE;
				}
				break;
			case State.NONE:
				// Back-button handling runs only while idle and only in posting mode; cancel mode
				// does not react to it here.
				if (m_type == Type.SET_OFFER) {
					BackButtonManager.Instance.BackButtonProc(this.gameObject);
				}
				break;
			}
		}

		// ==============================================================================
		private bool isEdit()
		{
			// Returns false only when all four values still equal their defaults and the field was
			// never touched. For example, changing the language and then changing it back counts
			// as unedited, but typing in the comment field counts as edited even if the text is
			// restored.
			bool result = true;
			
			if (m_selectNationalityId == getDefaultNationalityId() && m_selectLanguageId == getDefaultLanguageId() &&
				m_selectStanceId == getDefaultUserStanceId() && string.Equals(m_appealComment, getDefaultAppealComment()) && !m_isEdit) {
				result = false;
			}
			
			return result;
		}
		
		public void OnClickReturnButton()
		{
			if (m_state != State.NONE) { 
				return; 
			}
			
			// Unsaved changes need a yes/no confirmation; only result 1 leaves for the free top
			// screen, and any other result keeps the screen open.
			if (isEdit()) {
				string message = TextDataManager.Change("MSG_COMMON_D_WINDOWCLOSE").Fmt();
				
				DialogManager.mInstance.CallAppliDialogBase(
					message,
					BaseDialog.ButtonType.YesNoClose,
					(Dialog dialog, int result) => {
						if (result == 1) {
							if (m_unionScene != null) {
								m_unionScene.GoToFreeTop();
							}
						} else {
							// 何もしない
						}
					}
				);
			} else {
				if (m_unionScene != null)
				{
					m_unionScene.GoToFreeTop();
				}
			}
		}

		public void OnClickHelp()
		{
			if (m_state != State.NONE) {
				return;
			}
			
			Sound.PlayDecideSE();
			
			SimpleTutorialManager.Show(SimpleTutorialManager.Mode.Guild, null);
		}
		
		public void OnClickPlayNationality()
		{
			if (m_state != State.NONE) { 
				return; 
			}
			
			UnionUtility.OpenNationalitySelectDialog(m_selectNationalityId, callbackNationalitySelectDialog);
		}

		public void OnClickLanguage()
		{
			if (m_state != State.NONE) { 
				return; 
			}
			
			UnionUtility.OpenLanguageSelectDialog(m_selectLanguageId, callbackLanguageSelectDialog);
		}

		public void OnClickPlayStance()
		{
			if (m_state != State.NONE) { 
				return; 
			}
			
			UnionUtility.OpenUnionScoutStanceSelectDialog(m_selectStanceId, callbackStanceSelectDialog);
		}

		public void OnClickSet()
		{
			if (m_state != State.NONE) { 
				return; 
			}
			
			Sound.PlayDecideSE();
			
			// The check sees the comment with CR and LF removed, so words split by a line break
			// are checked joined, while the comment sent below keeps them. On failure nothing is
			// sent and the state stays NONE.
			if (!NgWordDataManager.IsValid(m_appealComment.Replace("\r", string.Empty).Replace("\n", string.Empty)) ||
				!NgWordDataManager.IsValid(m_appealComment.Replace("\r", string.Empty).Replace("\n", string.Empty))) {
				ngWordDialog();
				return;
			}
			
			// The argument order here is nationality, stance, language, unlike the field order.
			UnionMessenger.Instance.GuildScoutConditionSetting(m_selectNationalityId, m_selectStanceId, m_selectLanguageId,
				m_appealComment);

			// Set after the call so that Update starts polling for this request's reply on the
			// next frame.
			m_state = State.SET_OFFER;
		}
		
		public void OnClickCancel(){
			if (m_state != State.NONE) { 
				return; 
			}
			
			Sound.PlayDecideSE();

			cancelOfferDialog();
		}

		public void OnInputValueChange()
		{
			if (e_SetAppealComment != null) {
				// Each keystroke passes through the same two filters as end-edit, and writing the
				// result back keeps the field within them while typing.
				string text = LanguageDataManager.Return4byteStringDelete(e_SetAppealComment.text);

				text = UnionUtility.LimitUnionComment(text);
				e_SetAppealComment.text = text;

				m_isEdit = true;
			}
		}
		
		public void OnInputEndEdit()
		{
			if (e_SetAppealComment != null) {
				string text = LanguageDataManager.Return4byteStringDelete(e_SetAppealComment.text);
				
				text = UnionUtility.LimitUnionComment(text);
				e_SetAppealComment.text = text;
				// After the filtered text is written back, the field scrolls to its start and the
				// text becomes the stored comment that OnClickSet sends.
				e_SetAppealComment.MoveTextStart(false);
				
				m_appealComment = e_SetAppealComment.text;
			}
		}

		private static int getDefaultNationalityId()
		{
			UserData userData = GameStateManager.mUserData.mValue;
			return userData.nationality_id.Value;
		}
		
		private static int getDefaultLanguageId()
		{
			UserData userData = GameStateManager.mUserData.mValue;
			return userData.language_id;
		}
		
		// IDは1 = 上手に遊ぶ
		private static int getDefaultUserStanceId()
		{
			return 1;
		}
		
		private static string getDefaultAppealComment()
		{
			return TextDataManager.Change("MSG_GUILD_T_REGISTRATIONCOMMENT");
		}

		private void callbackNationalitySelectDialog(Dialog dialog, int result)
		{
			if (result == 0) // 右ボタンを押した場合
			{
				SelectWindowDialog win = (SelectWindowDialog)dialog;
				
				// 選んだ国籍情報をもとにIDを取得
				m_selectNationalityId = win.GetToggleId(); // ここで選択したものがわかるので値をセット
			}
			
			// Runs for every result, so closing the dialog without choosing simply redraws the
			// current id.
			updateNationalityText();
			
			m_state = State.NONE;
		}
		
		/// <summary>
		/// Same handling as the nationality callback, applied to the language id.
		/// </summary>
		private void callbackLanguageSelectDialog(Dialog dialog, int result)
		{
			if (result == 0) // 右ボタンを押した場合
			{
				SelectWindowDialog win = (SelectWindowDialog)dialog;
				
				// 選んだ言語情報をもとにIDを取得
				m_selectLanguageId = win.GetToggleId(); // ここで選択したものがわかるので値をセット
			}
			
			updateLanguageText();
			
			m_state = State.NONE;
		}
		
		/// <summary>
		/// Same handling as the nationality callback, applied to the stance id.
		/// </summary>
		private void callbackStanceSelectDialog(Dialog dialog, int result)
		{
			if (result == 0) // 右ボタンを押した場合
			{
				SelectWindowDialog win = (SelectWindowDialog)dialog;
				
				// 選んだスタイルをもとにIDを取得
				m_selectStanceId = win.GetToggleId(); // ここで選択したものがわかるので値をセット
			}
			
			updateStanceText();
			
			m_state = State.NONE;
		}

		public void Init(UnionScene union_scene, Type type)
		{
			m_unionScene = union_scene;
			m_type = type;
			
			if (e_TextTitle != null)
			{
				if (m_type == Type.SET_OFFER)
				{
					e_TextTitle.text = TextDataManager.Change ("MSG_GUILD_T_OFFERENTRY_TITLE");
				}
				else
				{
					e_TextTitle.text = TextDataManager.Change ("MSG_GUILD_T_OFFERCANCEL_TITLE");
				}
			}
			
			// Order matters: the defaults are written first so cancelOfferInit can overwrite them
			// with the posted conditions. The label updates run after both, so they show the final
			// ids.
			m_selectNationalityId = getDefaultNationalityId();
			m_selectLanguageId = getDefaultLanguageId();
			m_selectStanceId = getDefaultUserStanceId();
			
			if (m_type == Type.SET_OFFER)
			{
				setOfferInit();
			}
			else
			{
				cancelOfferInit();
			}
			
			updateNationalityText();
			updateLanguageText();
			updateStanceText();
			
			initCampaignTelop();
			
			m_state = State.NONE;
			
			if (m_type == Type.SET_OFFER)
			{
				// Only posting mode registers the shared return button, matching the back-button
				// handling in Update.
				MenuCommon.Instance.SetOnButtonClickReturnCallback(OnClickReturnButton);
			}
		}
		
		private void initCampaignTelop()
		{
			if (e_CampaignTelop != null)
			{
				e_CampaignTelop.AllClear();
				e_CampaignTelop.AddType(UnionScene.m_CampaignKeyList);
				if (m_type == Type.SET_OFFER) {
					e_CampaignTelop.AddString(TextDataManager.Change("MSG_GUILD_T_OFFERENTRYGUID"));
				} else {
					e_CampaignTelop.AddString(TextDataManager.Change("MSG_GUILD_T_OFFERCANCELGUID"));
				}

				e_CampaignTelop.startTelop (0);
			}
		}
		
		private void setOfferInit()
		{
			// The stored comment starts as the default text, while the field shows it wrapped in
			// the MSG_GUILD_T_OFFERMESSAGE format. The two can differ until OnInputEndEdit copies
			// the field back.
			m_appealComment = getDefaultAppealComment();
			
			if (e_SetOfferObj != null)
			{
				e_SetOfferObj.SetActive(true);
			}
			
			if (e_CancelOfferObj != null)
			{
				e_CancelOfferObj.SetActive(false);
			}

			if (e_SetSubTextTitle != null)
			{
				e_SetSubTextTitle.text = TextDataManager.Change ("MSG_COMMON_T_REQUIREMENT");
			}
			
			if (e_SetPlayNationalityTextTitle != null)
			{
				e_SetPlayNationalityTextTitle.text = TextDataManager.Change ("MSG_COMMON_T_HOPECOUNTRYSPACETITLE");
			}
			
			if (e_SetLanguageTextTitle != null)
			{
				e_SetLanguageTextTitle.text = TextDataManager.Change ("MSG_COMMON_T_HOPELANGUAGESPACETITLE");
			}
			
			if (e_SetPlayStanceTextTitle != null)
			{
				e_SetPlayStanceTextTitle.text = TextDataManager.Change ("MSG_COMMON_T_HOPESTANCESPACETITLE");
			}
			
			if (e_SetAppealCommentTitle != null)
			{
				e_SetAppealCommentTitle.text = TextDataManager.Change ("MSG_GUILD_T_OFFERMESSAGE2");
			}

			if (e_SetAppealCommentPlaceholderText != null)
			{
				e_SetAppealCommentPlaceholderText.text = string.Empty;
			}
			
			if (e_SetAppealComment != null)
			{
				e_SetAppealComment.text = TextDataManager.Change ("MSG_GUILD_T_OFFERMESSAGE").Fmt(m_appealComment);
			}
			
			if (e_SetOfferButtonText != null)
			{
				e_SetOfferButtonText.text = TextDataManager.Change ("MSG_COMMON_B_ENTRY");
			}

			// Cleared last because, if OnInputValueChange is hooked to the field, the text
			// assignment above may already have set the flag.
			m_isEdit = false;
		}
		
		private void cancelOfferInit()
		{
			// Without a posted record, the user defaults written by Init remain and
			// m_appealComment keeps its current value.
			if (UnionMessenger.Instance.mGuildScoutUser != null) {		
				m_selectNationalityId = UnionMessenger.Instance.mGuildScoutUser.hope_nationality_id;
				m_selectLanguageId = UnionMessenger.Instance.mGuildScoutUser.hope_language_id;
				m_selectStanceId = UnionMessenger.Instance.mGuildScoutUser.hope_stance;
				m_appealComment = UnionMessenger.Instance.mGuildScoutUser.message;
			}
			
			if (e_SetOfferObj != null)
			{
				e_SetOfferObj.SetActive(false);
			}
			
			if (e_CancelOfferObj != null)
			{
				e_CancelOfferObj.SetActive(true);
			}

			if (e_CancelSubTextTitle != null)
			{
				e_CancelSubTextTitle.text = TextDataManager.Change ("MSG_COMMON_T_REQUIREMENT");
			}
			
			if (e_CancelPlayNationalityTextTitle != null)
			{
				e_CancelPlayNationalityTextTitle.text = TextDataManager.Change ("MSG_COMMON_T_HOPECOUNTRYSPACETITLE");
			}
			
			if (e_CancelLanguageTextTitle != null)
			{
				e_CancelLanguageTextTitle.text = TextDataManager.Change ("MSG_COMMON_T_HOPELANGUAGESPACETITLE");
			}
			
			if (e_CancelPlayStanceTextTitle != null)
			{
				e_CancelPlayStanceTextTitle.text = TextDataManager.Change ("MSG_COMMON_T_HOPESTANCESPACETITLE");
			}
			
			if (e_CancelAppealCommentTextTitle != null)
			{
				e_CancelAppealCommentTextTitle.text = TextDataManager.Change ("MSG_GUILD_T_OFFERMESSAGE2");
			}
			
			if (e_CancelAppealCommentText != null)
			{
				e_CancelAppealCommentText.text = TextDataManager.Change("MSG_GUILD_T_OFFERMESSAGE").Fmt(m_appealComment);
			}
			
			if (e_CancelOfferButtonText != null)
			{
				e_CancelOfferButtonText.text = TextDataManager.Change ("MSG_GUILD_B_REQUESTCANCEL");
			}
		}

		/// <summary>
		/// 国籍、言語、スタンスのテキストの反映
		/// </summary>
		private void updateNationalityText()
		{
			string text = string.Empty;
			// An unknown id leaves the name empty, so the label shows the format with an empty
			// argument.
			NationalityData nationalityData = NationalityDataManager.Get(m_selectNationalityId);
			if (nationalityData != null) {
				text = nationalityData.name;
			}
			
			if (m_type == Type.SET_OFFER) {
				if (e_SetPlayNationalityButtonText != null)
				{
					e_SetPlayNationalityButtonText.text = TextDataManager.Change ("MSG_GUILD_T_GUILDCOUNTRY").Fmt(text);
				}
			} else {
				if (e_CancelPlayNationalityText != null)
				{
					e_CancelPlayNationalityText.text = TextDataManager.Change ("MSG_GUILD_T_GUILDCOUNTRY").Fmt(text);
				}
			}
		}
		
		private void updateLanguageText()
		{
			string text = UnionUtility.GetUnionLanguageName(m_selectLanguageId);
			
			if (m_type == Type.SET_OFFER) {
				if (e_SetLanguageButtonText != null)
				{
					e_SetLanguageButtonText.text = TextDataManager.Change ("MSG_GUILD_T_GUILDLANGUAGE").Fmt(text);
				}
			} else {
				if (e_CancelLanguageText != null)
				{
					e_CancelLanguageText.text = TextDataManager.Change ("MSG_GUILD_T_GUILDLANGUAGE").Fmt(text);
				}
			}
		}
		
		private void updateStanceText()
		{
			string text = string.Empty;
			// Looks up the scout stance table, not the guild stance table used on guild cards; an
			// unknown id gives an empty text.
			GuildScoutStanceData playStanceData = GuildScoutStanceDataManager.Get(m_selectStanceId);
			if (playStanceData != null) {
				text = playStanceData.text;
			}
			
			if (m_type == Type.SET_OFFER) {
				if (e_SetPlayStanceButtonText != null)
				{
					e_SetPlayStanceButtonText.text = TextDataManager.Change ("MSG_GUILD_T_GUILDSTANCE").Fmt(text);
				}
			} else {
				if (e_CancelPlayStanceText != null)
				{
					e_CancelPlayStanceText.text = TextDataManager.Change ("MSG_GUILD_T_GUILDSTANCE").Fmt(text);
				}
			}
		}

		private void belongDialog()
		{
			// Reached when the server answers GUILD_ALREADY_BELONGS to either request; OK returns
			// to the union top rather than the free top.
			DialogManager.mInstance.CallAppliDialogBase(
				TextDataManager.Change("MSG_ERROR_31"),
				BaseDialog.ButtonType.Ok,
				(Dialog dialog, int result) => {
					if (m_unionScene != null) {
						m_unionScene.GoToUnionTop (); // Topに戻る
					}
				}
			);
		}
		
		private void ngWordDialog()
		{
			string text = TextDataManager.Change ("MSG_COMMON_D_NGWORD").Fmt();
			
			DialogManager.mInstance.CallAppliDialogBase(
				text,
				BaseDialog.ButtonType.Ok,
				(Dialog dialog, int result) => {
				}
			);
		}
		
		private void setOfferDialog()
		{
			string text = TextDataManager.Change ("MSG_GUILD_D_GUILDSCOUT2").Fmt();
			DialogManager.mInstance.CallAppliDialogBase(
				text,
				BaseDialog.ButtonType.Ok,
				(Dialog dialog, int result) => {
					// After a successful post the user is sent to the offer list.
					if (m_unionScene != null) {
						m_unionScene.GoToFreeOfferList();
					}
				}
			);
		}
		
		private void cancelOfferDialog()
		{
			string text = TextDataManager.Change ("MSG_GUILD_D_GUILDSCOUT1").Fmt();
			DialogManager.mInstance.CallAppliDialogBase(
				text,
				BaseDialog.ButtonType.YesNoClose,
				(Dialog dialog, int result) => {
					if (result == 1) {
						// The withdraw request is sent only on result 1; entering CANCEL_OFFER
						// makes Update wait for its reply.
						UnionMessenger.Instance.WithdrawGuildScoutConditionSetting();
						
						m_state = State.CANCEL_OFFER;
					}
				}
			);
		}
		
		private void deleteOfferDialog()
		{
			string text = TextDataManager.Change ("MSG_GUILD_D_DFFERCANCEL").Fmt();
			DialogManager.mInstance.CallAppliDialogBase(
				text,
				BaseDialog.ButtonType.Ok,
				(Dialog dialog, int result) => {
					
					if (m_unionScene != null) {
						m_unionScene.GoToFreeOffer(); // 申請画面へ戻る
					}
				}
			);
		}
	}
}
