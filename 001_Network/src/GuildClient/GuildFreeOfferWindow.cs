/*
 * Shows the current guild scout request read-only. On each enable it sets the fixed labels and
 * fills nationality, language, stance and message from eGuildScene.mMessanger.mGuildScoutUser.
 * Close and OK only forward to eGuildFreeOfferList, which decides what happens next.
 */
using UnityEngine;
using UnityEngine.UI;

//----------------------------------------------
// ギルドスカウト依頼状況
//----------------------------------------------
namespace GuildClient
{
	public class GuildFreeOfferWindow : MonoBehaviour
	{
		void OnApplicationQuit()
		{
			Destroy(this);
		}

		public GuildScene eGuildScene;
		public GuildFreeOfferList eGuildFreeOfferList;
		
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



		/// <summary>
		/// Runs on every enable, so the values are refreshed each time the window is shown.
		/// </summary>
		void OnEnable()
		{
			localize();
			generare();
		}

		// 戻る
		public void ClickClose()
		{
			eGuildFreeOfferList.ClickClose();
		}

		public void ClickOK()
		{
			eGuildFreeOfferList.ClickDetailedOk();
		}
		//----------------------------------------------------
		// データ表示
		//----------------------------------------------------
		private void generare()
		{
			// 初期化
			eNationalityText.text = string.Empty;
			// All four fields are blanked first. With no registered request, or when an id has no
			// master entry, the field stays empty instead of keeping text from an earlier showing.
			eLanguageText.text = string.Empty;
			eStanceText.text = string.Empty;
			eMessageText.text = string.Empty;


		    // 現在募集中かどうか
	        if (eGuildScene.mMessanger.mGuildScoutUser != null)
	        {
		        // 国籍取得(表示)
		        NationalityData _nationality_data = NationalityDataManager.Get(eGuildScene.mMessanger.mGuildScoutUser.hope_nationality_id);
		        // Each lookup is checked on its own, so one missing entry does not stop the other
		        // fields from being filled.
		        if (_nationality_data != null)
		        {
					eNationalityText.text = _nationality_data.name;
				}

				// 言語設定(表示)
				LanguageData _language_data = LanguageDataManager.Get(eGuildScene.mMessanger.mGuildScoutUser.hope_language_id);
				if (_language_data != null)
				{
					eLanguageText.text = _language_data.name;
				}

				// スタンス設定(表示)
				GuildStanceData _stance_data = GuildStanceDataManager.Get(eGuildScene.mMessanger.mGuildScoutUser.hope_stance);
				if (_stance_data != null)
				{
					eStanceText.text = _stance_data.text;
				}

				// 本文(表示)
				eMessageText.text = eGuildScene.mMessanger.mGuildScoutUser.message;
			}
		}

		//----------------------------------------------------
		// 文言
		//----------------------------------------------------
		private void localize()
		{
			// These keys are fixed and do not depend on whether a request is registered.
			eTitleText.text = TextDataManager.Change("MSG_GUILD_B_ENTRYCHECKTITLE");
			eInfoText.text = TextDataManager.Change("MSG_GUILD_T_ENTRYCHECKGUID");
			eTitleNationalityText.text = TextDataManager.Change("MSG_COMMON_T_HOPECOUNTRYSPACETITLE");
			eTitleLanguageText.text = TextDataManager.Change("MSG_COMMON_T_HOPELANGUAGESPACETITLE");
			eTitleStanceText.text = TextDataManager.Change("MSG_COMMON_T_HOPESTANCESPACETITLE");
			eTitleMessageText.text = TextDataManager.Change("MSG_COMMON_T_GUILDMESSAGESPACETITLE1");
			eBtnOkText.text = TextDataManager.Change("MSG_COMMON_B_OK");
		}
	}

}
