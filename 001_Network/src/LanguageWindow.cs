using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// First-start language picker that starts on the OS language and saves the choice.
/// </summary>
public class LanguageWindow : MonoBehaviour
{
	public GameObject eCanvasLanguage;

	private int selectLanguageID;

	private bool m_load_language;

	// Use this for initialization
	void Start ()
	{
		if (LanguageDataManager.Count == 0)
		{
			LanguageDataManager.Instance.LocalSetup();
			m_load_language = true;
		}

		//デフォルト項目
		int defaultId = 0;

		GameCommonManager.SystemLanguageParam systemLanguageParam = GameCommonManager.GetOsLanguageParam();
		// The OS language is stored before the texts load, so the picker's own texts appear in
		// that language.
		SaveDataManager.Data.m_LanguageID = systemLanguageParam.m_saveLanguage;

		TextDataManager.Instance.LocalSetup();
		// No texts loaded means the OS language has no text data, so English is used instead.
		if(TextDataManager.Count == 0)
		{
			SaveDataManager.Data.m_LanguageID = DataBase.Language.EN;
			TextDataManager.Instance.LocalSetup();
		}

		List<SelectWindowDialog.DataParam> list = new List<SelectWindowDialog.DataParam>();
		List<LanguageData> languageList = LanguageDataManager.MakeList();
		if (languageList != null && languageList.Count > 0)
		{
			// Listed in seq order; defaultId is the list position of the OS language, or 0 when
			// none matches.
			LanguageData[] languageOrderBySeq = languageList.OrderBy(x => x.seq).ToArray();

			foreach(LanguageData language in languageOrderBySeq)
			{
				SelectWindowDialog.DataParam param = new SelectWindowDialog.DataParam();
				param.id = language.id;
				param.name = language.name;

				param.text = TextDataManager.Change("MSG_LANGUAGE_T_SELECTED_TITLE_" + language.language_code.ToUpper());
				param.language_code = language.language_code;

				if(language.language_code == systemLanguageParam.m_languageCode)
				{
					defaultId = list.Count;
				}
				list.Add(param);
			}
		}

		DialogManager.mInstance.CallSelectDialog(list.ToArray(),defaultId,SelectWindowDialog.TitleType.Language,SelectWindowDialog.ButtonType.Ok,(Dialog dialog,int result) =>
		{
			// Cancelling asks whether to quit the game; a No leaves this window open with no list.
			if(result == (int)BaseDialog.Result.Close)
			{
				string titleText = TextDataManager.Change("MSG_TITLE_01_01");
				string message = TextDataManager.Change("MSG_COMMON_D_CLOSE").FormatWith(titleText);
				DialogManager.mInstance.CallAppliDialogBase(message,BaseDialog.ButtonType.YesNo,(Dialog dialog2,int result2) =>
				{
					if(result2 == (int)BaseDialog.Result.Yes){
						//ゲームを終了させる
						Application.Quit();
					}
				},true,null,false,TextAnchor.UpperCenter);
			}
			else
			{
				SelectWindowDialog select = (SelectWindowDialog)dialog;
				selectLanguageID = select.GetToggleId();

				OnButtonClickOk();
			}
		},false,null,null);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void Destroy()
	{
	}

	public void OnButtonClickOk()
	{
		// The change flag is only raised when the choice differs from the OS language stored in
		// Start.
		if(SaveDataManager.Data.m_LanguageID != (DataBase.Language)selectLanguageID)
		{
			SaveDataManager.Data.m_ChangeLanguage = true;
		}

		SaveDataManager.Data.m_LanguageID = (DataBase.Language)selectLanguageID;
		
		SaveDataManager.Save();

		//再度使えるように非表示に変更
		gameObject.SetActive(false);
		eCanvasLanguage.SetActive(false);

		if (LanguageDataManager.IsExistInstance && m_load_language)
		{
			LanguageDataManager.Instance.Reset();
			m_load_language = false;
		}

}
}
