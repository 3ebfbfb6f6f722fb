/*
 * Read-only window showing a scout user's wished-for nationality, language, stance and message.
 * OnEnable fills the fixed captions from text data each time the window is shown, and SetText
 * fills the values. OK or the back button finishes the dialog with result 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeOfferReadingWindow : Dialog
{
	#region member variable.
	public Text eNationalityText;

	public Text eLanguageText;

	public Text eStanceText;

	public Text eMessageText;

	public Text eTitleText;

	public Text eInfoText;

	public Text eTitleNationalityText;

	public Text eTitleLanguageText;

	public Text eTitleStanceText;

	public Text eTitleMessageText;

	public Text eBtnOkText;
	#endregion member variable.

	#region Unity method.
	private void OnEnable()
	{
		setCommonText ();
	}

	// Updateメソッド.
	private void Update()
	{		
		// The back button is checked every frame and handled the same way as OK.
		BackButtonManager.Instance.BackButtonProc(
			gameObject ,
			() =>{
				OnClickOK();
			});
	}

	#endregion Unity method.

	#region Button event method.
	public void OnClickOK()
	{
		Sound.PlayDecideSE();

		Finish(0);
	}
	#endregion Button event method.

	#region public method.
	public void SetText(GuildScoutUser scout_user)
	{
		// Values are cleared first, so a null user or a failed lookup leaves fields blank rather
		// than showing the previous user's data.
		eNationalityText.text = string.Empty;
		eLanguageText.text    = string.Empty;
		eStanceText.text      = string.Empty;
		eMessageText.text       = string.Empty;

		if (scout_user != null) {
			//国名.
			if (eNationalityText != null) {
				//NationalityDataの取得.
				var national_data = NationalityDataManager.Get( scout_user.hope_nationality_id );
				// An unknown nationality id leaves the field blank; the stance lookup below works
				// the same way.
				if (national_data != null) {
					eNationalityText.text = national_data.name;
				}
			}
			//言語.
			if (eLanguageText != null) {
				eLanguageText.text = UnionUtility. GetUnionLanguageName( scout_user.hope_language_id );
			}
			//スタンス.
			if (eStanceText != null) {
				//GuildScoutStanceDataの取得.
				var guild_scout_stance_data = GuildScoutStanceDataManager.Get( scout_user.hope_stance );
				if (guild_scout_stance_data != null) {
					eStanceText.text = guild_scout_stance_data.text;
				}
			}
			//メッセージ.
			if (eMessageText != null) {
				eMessageText.text = scout_user.message;
			}
		}
	}
	#endregion public method.

	# region private method.
	private void setCommonText()
	{
		eTitleText.text			= TextDataManager.Change ("MSG_GUILD_B_ENTRYCHECKTITLE");
		eInfoText.text			= TextDataManager.Change ("MSG_GUILD_T_ENTRYCHECKGUID");
		eTitleNationalityText.text	= TextDataManager.Change ("MSG_COMMON_T_HOPECOUNTRYSPACETITLE");
		eTitleLanguageText.text	= TextDataManager.Change ("MSG_COMMON_T_HOPELANGUAGESPACETITLE");
		eTitleStanceText.text	= TextDataManager.Change ("MSG_COMMON_T_HOPESTANCESPACETITLE");
		eTitleMessageText.text	= TextDataManager.Change ("MSG_COMMON_T_GUILDMESSAGESPACETITLE1");

		eBtnOkText.text		= TextDataManager.Change ("MSG_COMMON_B_OK");
	}
	#endregion private method.
}
