using System.Text.RegularExpressions;

namespace DataBase
{
	/// <summary>
	/// TutorialFootballerDataのデータ管理クラス
	/// </summary>
	public class TutorialFootballerDataManager : ManagerBase<TutorialFootballerDataManager, TutorialFootballerData>
	{
		//====================================================================================
		//　constructor.
		//====================================================================================

		public TutorialFootballerDataManager() : base("tutorial_footballers", 1,
			false,	//	(1) Have timestamp field in data table. true / false
			false,	//debug:false use api download master file.
			true 	//	(3) check global management V. true / false
		)
		{

		}

		
		//  update after load.
		public override void AfterSetup()
		{
		}
		
		
		/// <summary>
		/// 選手の名前の長さを取得
		/// </summary>
		/// <param name="name">Name.</param>
		public static int GetNameLength (string name)
		{
			// Counts display width: ASCII letters, digits, symbols and half-width katakana count
			// 1, and anything else counts 2.
			int cnt = 0;

			if (name == null){
				// A null name has length 0.
				return cnt;
			}
			
			// Goes one UTF-16 unit at a time, so a surrogate pair counts as 2 + 2 = 4.
			for (int i = 0; i < name.Length; i++){
				string s = name.Substring(i, 1);

				// 半角
				if (Regex.Match(s, @"^[a-zA-Z0-9!-/:-@[-`{-~]+$").Success){
					cnt += 1;
				// 半角カタカナ
				}else if (Regex.Match(s, @"^[ｦ-ﾟ]+$").Success){
					cnt += 1;
				// 全角
				}else{
					cnt += 2;
				}
			}

			return cnt;
		}

		/// <summary>
		/// IDで選手を指定
		/// </summary>
		public static TutorialFootballerData GetTutorialFootBaller(int footballer_id)
		{
			// Linear scan, first match wins; returns null when the id is not found.
			foreach (TutorialFootballerData data in DataBase.TutorialFootballerDataManager.AllData) {
				if(data.id == footballer_id){
					return data;
				}
			}
			return null;
		}

	}
}
