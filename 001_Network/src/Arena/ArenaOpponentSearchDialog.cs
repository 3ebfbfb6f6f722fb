/*
 * Shows a dialog where the player sets limits for a practice-opponent search: a maximum rarity
 * chosen from a dropdown, plus typed maximums for total rarity and total weight. Start fills the
 * dropdown. The Yes handler copies the choices into mResultSelectedValues and closes the dialog.
 * The close button and the back button close it without reading the fields.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Arena
{
	public class ArenaOpponentSearchDialog : Dialog
	{
		//!< 選択結果
		public ResultSelectedValues mResultSelectedValues = new ResultSelectedValues();


		public Text				eTitleText = null;			//!< タイトル
		
		public InputField			eTotalRarityInput = null;	//!< 合計レアリティ選択
		public Dropdown 			eMaxRarityDropDown = null;	//!< ドロップダウンリスト
		public InputField			eMaxTotalWeightInput = null;	//!< 最大体重選択
		
		
	
		/// <summary>
		/// Stays NONE until setResult runs, and both click handlers return early once it is set, so
		/// a second tap or a back press after a choice never calls Finish again.
		/// </summary>
		private Result m_result = Result.NONE;

		public enum Result
		{
			NONE = -1,
			CLOSE = 0,
			YES,
			CANCEL,
			KIND,
		}

		[Serializable]
		public struct ResultSelectedValues
		{
			public int mMaxRarity;
			public int mMaxTotalRarity;
			public int mMaxTotalWeight;
		}


	

		public override void Start()
		{
			base.Start();
			// 位置補正
			Vector3 pos = transform.localPosition;
			pos.x = 0;
			pos.y = 0;
			transform.localPosition = pos;
			
			
			// レアリティタイプの順番が整合性取れてないらしいので初期値を未指定にしたい。
			RarityData[] creatureRarityDatas = RarityDataManager.AllDataToArray;
			Array.Sort(creatureRarityDatas, (a, b) => { return (a.id - b.id); } );
			
			this.eMaxRarityDropDown.ClearOptions();
			this.eMaxRarityDropDown.captionText.alignment = TextAnchor.MiddleCenter;
			this.eMaxRarityDropDown.itemText.alignment = TextAnchor.MiddleCenter;
			
			
			// This entry takes index 0, the same value Init stores, so the sorted rarities begin
			// at index 1.
			this.eMaxRarityDropDown.options.Add(new Dropdown.OptionData(){ text = TextDataManager.Change("MSG_ARENA_T_PRACTICE_MATCH_CUSTOM_RARITY_LIMIT_NOTHING")});
			
			foreach (RarityData rarity_data in creatureRarityDatas)
			{
				this.eMaxRarityDropDown.options.Add(new Dropdown.OptionData(){ text = rarity_data.id.ToString()});
			}
			
			this.eMaxRarityDropDown.RefreshShownValue();
		}
	
		private void Update()
		{
			// バックボタンで閉じる
			BackButtonManager.Instance.BackButtonProc(gameObject, OnClickButtonClose);
		}

		public void Init()
		{
			this.mResultSelectedValues.mMaxRarity = 0;
			this.mResultSelectedValues.mMaxTotalRarity = 0;
			this.mResultSelectedValues.mMaxTotalWeight = 0;
		}

		public void OnClickButtonClose()
		{
			if( m_result != Result.NONE )
			{
				return;
			}

			Sound.PlayCancelSE();

			setResult( Result.CLOSE );
		}

		public void OnClickButtonYes()
		{
			if( m_result != Result.NONE )
			{
				return;
			}

			Sound.PlayDecideSE();
			
			if (this.eMaxRarityDropDown != null)
			{
				// Stores the option index, not the id text: with sorted ids 2, 5, 7, picking the
				// option shown as 5 stores 2.
				this.mResultSelectedValues.mMaxRarity = this.eMaxRarityDropDown.value;
			}
			
			if (this.eTotalRarityInput != null)
			{
				// Empty, non-numeric or out-of-range text such as "abc" fails to parse and leaves
				// 0; the weight field below behaves the same way.
				bool is_success = int.TryParse(this.eTotalRarityInput.text, out this.mResultSelectedValues.mMaxTotalRarity);
				if (!is_success)
				{
					this.mResultSelectedValues.mMaxTotalRarity = 0;
				}
			}
			
			if (this.eMaxTotalWeightInput != null)
			{
				bool is_success = int.TryParse(this.eMaxTotalWeightInput.text, out this.mResultSelectedValues.mMaxTotalWeight);
				if (!is_success)
				{
					this.mResultSelectedValues.mMaxTotalWeight = 0;
				}
			}
			

			setResult( Result.YES );
		}

		

	
		private void setResult( Result result )
		{
			m_result = result;
			// Finish receives the enum as an int, so CLOSE passes 0 and YES passes 1.
			Finish( (int)result );
		}
	}
}
