/*
 * Drives two animators, a hand and a bar, by firing named triggers, and skips each call whose
 * animator is unassigned. Start puts only the hand into Disable, Reset disables both, and every
 * enable refreshes the bar's localised text.
 */
using UnityEngine;
using UnityEngine.UI;
// MiniGame/UI/FlickNotice/
namespace MiniGame {

	public class FlickNotice : MonoBehaviour {

		public Animator eFlickHand;
		public Animator eFlickBar;
		public Text	eFlickBarText;

		// ハンドアニメのトリガーの名前
		private static string ANIME_TRIGGER_DISABLE  = "Disable";
		/// <summary>
		/// Both animators use the same four trigger names, so each controller needs triggers with
		/// these names.
		/// </summary>
		private static string ANIME_TRIGGER_IN		 = "In";
		private static string ANIME_TRIGGER_NORMAL	 = "Normal";
		private static string ANIME_TRIGGER_OUT 	 = "Out";


		protected virtual void Start() {
			this.FlickHandDisable();
		}

		/// <summary>
		/// This runs on each activation, so the text is read from TextDataManager again every time
		/// the object is shown.
		/// </summary>
		protected virtual void OnEnable() {
			if ( this.eFlickBarText != null ){
				// テキスト情報を更新
				this.eFlickBarText.text = TextDataManager.Change("MSG_FRKICK_T_TELOP01");
			}
		}

		public void FlickHandIn() {
			if( eFlickHand != null ) {
				eFlickHand.SetTrigger( ANIME_TRIGGER_IN );
			}
		}

		public void FlickHandNormal() {
			if( eFlickHand != null ) {
				eFlickHand.SetTrigger( ANIME_TRIGGER_NORMAL );
			}
		}

		public void FlickHandOut() {
			if( eFlickHand != null ) {
				eFlickHand.SetTrigger( ANIME_TRIGGER_OUT );
			}
		}

		public void FlickHandDisable() {
			if( eFlickHand != null ) {
				eFlickHand.SetTrigger( ANIME_TRIGGER_DISABLE );
			}
		}

		public void FlickBarIn() {
			if( eFlickBar != null ) {
				eFlickBar.SetTrigger( ANIME_TRIGGER_IN );
			}
		}

		public void FlickBarNormal() {
			if( eFlickBar != null ) {
				eFlickBar.SetTrigger( ANIME_TRIGGER_NORMAL );
			}
		}

		public void FlickBarOut() {
			if( eFlickBar != null ) {
				eFlickBar.SetTrigger( ANIME_TRIGGER_OUT );
			}
		}

		public void FlickBarDisable() {
			if( eFlickBar != null ) {
				eFlickBar.SetTrigger( ANIME_TRIGGER_DISABLE );
			}
		}




		public virtual void Reset() {
			FlickHandDisable();
			FlickBarDisable();
		}
	}

}
