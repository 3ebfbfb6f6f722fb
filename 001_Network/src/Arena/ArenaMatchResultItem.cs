using UnityEngine;
using UnityEngine.UI;

namespace Arena
{
	/// <summary>
	/// アリーナマッチ結果コマ表示用クラス.
	/// </summary>
	public class ArenaMatchResultItem : MonoBehaviourBase
	{
		public enum MatchResult
		{
			LOSE,  //!< 敗北.
			DRAW,  //!< 引き分け.
			WIN,   //!< 勝利.
			MAX,   //!< マックス.
		}

		[SerializeField]
		private Image e_resultImage;
		[SerializeField]
		private Sprite[] e_matchResultSprites = new Sprite[(int)MatchResult.MAX];

		/// <summary>
		/// 対戦結果なしコマをセットする.
		/// </summary>
		/// <returns><c>true</c>, if no result was set, <c>false</c> otherwise.</returns>
		public bool SetNoResult()
		{
			return initUI();
		}

		/// <summary>
		/// 対戦結果コマをセットする.
		/// </summary>
		/// <returns><c>true</c>, if result was set, <c>false</c> otherwise.</returns>
		/// <param name="match_result">Match result.</param>
		public bool SetResult(int match_result)
		{
			return initUI(match_result);
		}

		/// <summary>
		/// 対戦結果画像を非表示にする.
		/// </summary>
		/// <returns><c>true</c>, if UI was initialized, <c>false</c> otherwise.</returns>
		private bool initUI()
		{
			// A no-result item only hides the image and always returns true, even with no image
			// assigned.
			if (e_resultImage != null && e_resultImage.gameObject.activeSelf)
			{
				e_resultImage.gameObject.SetActive(false);
			}

			return true;
		}

		/// <summary>
		/// 対戦結果に応じてUIを初期化する.
		/// </summary>
		/// <returns><c>true</c>, if UI was initialized, <c>false</c> otherwise.</returns>
		/// <param name="match_result">Match result.</param>
		private bool initUI(int match_result)
		{
			bool result;
			result = initResultImage(match_result);
			if (!result)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 対戦結果画像を初期化する.
		/// </summary>
		/// <returns><c>true</c>, if result image was initialized, <c>false</c> otherwise.</returns>
		/// <param name="match_result">Match result.</param>
		private bool initResultImage(int match_result)
		{
			if (e_resultImage == null)
			{
				return false;
			}
			// The image is shown only after these checks pass, so a failed check leaves its
			// visibility unchanged.
			if (e_matchResultSprites == null || e_matchResultSprites.Length < (int)MatchResult.MAX)
			{
				return false;
			}

			if (!e_resultImage.gameObject.activeSelf)
			{
				e_resultImage.gameObject.SetActive(true);
			}
			switch (match_result)
			{
				case (int)MatchResult.LOSE:
					e_resultImage.sprite = e_matchResultSprites[(int)MatchResult.LOSE];
					break;

				case (int)MatchResult.DRAW:
					e_resultImage.sprite = e_matchResultSprites[(int)MatchResult.DRAW];
					break;

				case (int)MatchResult.WIN:
					e_resultImage.sprite = e_matchResultSprites[(int)MatchResult.WIN];
					break;

				// Values outside 0..2 return false but leave the image visible with its previous
				// sprite.
				default:
					return false;
			}

			return true;
		}
	}
}
