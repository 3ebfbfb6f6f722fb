/*
 * Describes one tutorial step from master data: its id, a lookup name, the id of the step that
 * follows, and a JSON text of reward entries that GetAwardList turns into TutorialAwardItem
 * objects. Instances are filled by the serialization constructor, which hands all the work to
 * SerializeHelper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using MiniJSON;
using DataBase;

	/// <summary>
	/// チュートリアルの豪華アイテムの中のアイテムオブジェクト
	/// </summary>
	[JsonSerializable]
	public class TutorialAwardItem
	{
		public int                      send_to;
		public int                      present_reason_id;
		public int                      target_type;
		public int                      target_value;
		public int                      cnt;
	}

	/// <summary>
	/// チュートリアルデータ
	/// </summary>
	[Serializable]
	public class TutorialsData : DataBasis
	{
		public readonly int		id;
		public readonly string	parameter_name;
		public readonly int		next_tutorial_id;
		/// <summary>
		/// Despite the comma note, GetAwardList parses this as a JSON array of objects; a
		/// two-object array yields a two-item list.
		/// </summary>
		public readonly string	get_items;				//	カンマ区切りのId

		//====================================================================================================
		private TutorialsData()
		{
		}
		protected TutorialsData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}

		public List<TutorialAwardItem> GetAwardList()//	(1)
		{
			List<TutorialAwardItem> award_list = null;
			// A null get_items, or text that is not a JSON list, returns null rather than an empty
			// list.
			if( this.get_items != null ){
				IList	json_list = Json.Deserialize(this.get_items) as IList;
				if( json_list != null ){
					award_list = new List<TutorialAwardItem>();
					// A null element or one that JsonHelper.FromJson rejects makes the whole
					// method return null, and the items already added are dropped.
					foreach (IDictionary iterator in json_list) {
						if( iterator == null ){
							return null;		//	error
						}
					
						TutorialAwardItem item;
						if( JsonHelper.FromJson(iterator, out item) == false ){
							return null;
						}
						award_list.Add(item);
					}
				}
			}
			return award_list;
		}
	}
