/*
 * Holds one medal exchange product and its reward list. After setup parses exchange_items, a JSON
 * array of objects with target_type, target_value and cnt, into exchange_item. It also turns
 * literal backslash-n pairs in description into line breaks. LoadIcon reads the image from a
 * numbered local asset bundle, and PeriodMessageId maps the exchange type to a localized period
 * label.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[JsonSerializable]
public class ExchangeItem :AwardItem
{
	public ExchangeItem (){}
}

[Serializable]
public class ExchangeMedalData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly int exchange_num;
	public readonly string exchange_items;
	public string description;
	public readonly int seq;
	public readonly string image;
	public readonly int assetbundle_no;
	public readonly int limit_level;
	public readonly int limit_number;
	public readonly int exchange_type;
	public readonly int time_zone_type;
	public readonly string start_at;
	public readonly string end_at;
	
	/// <summary>
	/// Filled by AfterSetup; stays null when exchange_items is null.
	/// </summary>
	[NonSerialized] public List<ExchangeItem> exchange_item;

	#region 定数
	public static readonly string EXCHANGE_BUNDLE_NAME = "item_medal{0}";
	#endregion
	
	ExchangeMedalData(){}
	protected ExchangeMedalData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
	{
		SerializeHelper.Constructor(this,info,context);
	}
	
	/// <summary>
	/// A null array element or a missing key returns at once, keeping the items added so far and
	/// skipping the description step below. A key that is present with a null value gives 0 through
	/// the ?? fallback.
	/// </summary>
	public override void AfterSetup()
	{
		if (this.exchange_items != null)
		{
			this.exchange_item = new List<ExchangeItem>();
			var dict = (IList)MiniJSON.Json.Deserialize(this.exchange_items);
			if(dict != null)
			{
				int? data = 0;
				foreach (IDictionary root in dict)
				{
					ExchangeItem exchange_data = new ExchangeItem();
					if(root == null)
						return;
					data = 0;
					if(!JsonUtility.GetData<int?>(root, "target_type", out data))
						return;
					exchange_data.target_type = data ?? 0;
					
					data = 0;
					if(!JsonUtility.GetData<int?>(root, "target_value", out data))
						return;
					exchange_data.target_value = data ?? 0;
					
					data = 0;
					if(!JsonUtility.GetData<int?>(root, "cnt", out data))
						return;
					exchange_data.cnt = data ?? 0;
					
					this.exchange_item.Add(exchange_data);
				}
			}
		}

		if (this.description != null)
		{
			// description is not readonly because this line rewrites it; each two-character
			// backslash-n sequence becomes a real newline.
			this.description = this.description.Replace("\\n", "\n");
		}
	}

	public UnityEngine.Texture LoadIcon()
	{
		UnityEngine.AssetBundle assetBndle = null;
		UnityEngine.Texture iconTex = null;
		
		// The bundle name puts assetbundle_no into the format, so 3 gives item_medal3; a missing
		// bundle or an asset that is not a Texture gives null.
		assetBndle = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(string.Format(ExchangeMedalData.EXCHANGE_BUNDLE_NAME, this.assetbundle_no));
		if (assetBndle != null)
		{
			iconTex = assetBndle.LoadAsset(this.image, typeof(UnityEngine.Texture)) as UnityEngine.Texture;
		}
		
		return iconTex;
	}

	public string PeriodMessageId()
	{
		string message = string.Empty;
		// Exchange types other than DAILY and MONTHLY return an empty string.
		switch (exchange_type)
		{
		case ExchangeMedalExchangeType.DAILY:
			message = string.Format(TextDataManager.Change("MSG_MEDAL_T_DAILY"));
			break;
		case ExchangeMedalExchangeType.MONTHLY:
			message = string.Format(TextDataManager.Change("MSG_MEDAL_T_MONTHLY"));
			break;
		}
		return message;
	}
}
