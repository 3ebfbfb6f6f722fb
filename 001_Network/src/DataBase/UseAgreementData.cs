/*
 * Loads the terms-of-use texts from the use_agreements table and returns those that apply to this
 * device. Each record turns the two characters backslash and n into real line breaks in
 * AfterSetup, and GetStrList keeps only the records whose IsOkOsRegionGroup check passes, in
 * AllData order.
 */
using System;
using System.Collections.Generic;
using DataBase;

	[Serializable]
	public class UseAgreementData : DataBasisOsTypeRegionGroup
	{
		//====================================================================================================
		private UseAgreementData()
		{
		}
		protected UseAgreementData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}

		public readonly int   id;
		public string		text;
		
		/// <summary>
		/// データセットアップ後処理
		/// 最終データから改行コードを追加
		/// </summary>
		public override void AfterSetup()
		{
			base.AfterSetup();

			// Example: stored text a\nb, with a literal backslash, becomes a, a line break, then
			// b; null or empty text is left unchanged.
			if( text != null && text.Length > 0 )
			{
				// テキストに含まれている改行コードを変換
				text = text.Replace("\\n", "\n");
			}
		}
	}


	//----Description--------------------------------------------------------------------------------
	/// <summary>
	///  ユーズアグリーメントデータ管理
	/// </summary>
	//	RuNOTE:	api読み込みを行います。

	public class UseAgreementDataManager : ManagerBase<UseAgreementDataManager, UseAgreementData>
	{
		//====================================================================================
		//　constructor.
		//====================================================================================
		public UseAgreementDataManager() : base("use_agreements", 1,
		                                        true,	//	(1)
		                                        true,	//debug:false use api download master file.
		                                        true 	//	(3)
		)
		{

		}

		/// <summary>
		/// 利用規約のリストを取得する
		/// </summary>
		/// <returns>リスト</returns>
		public static List<string> GetStrList()
		{
			// The list is built fresh on each call and may be empty when no record passes the
			// check.
			List<string> list = new List<string>();
			
			foreach (UseAgreementData item in UseAgreementDataManager.AllData)
			{
				// Records for another OS or region group are skipped here, not removed from
				// AllData.
				if(item.IsOkOsRegionGroup())
				{
					list.Add(item.text);
				}
			}
			
			return list;
		}

	}
