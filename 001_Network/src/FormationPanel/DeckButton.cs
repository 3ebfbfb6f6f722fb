using UnityEngine;

namespace FormationPanel
{
	/// <summary>
	/// Deck button.
	/// </summary>
	public class DeckButton : MonoBehaviour {
		/// <summary>
		/// Scene reference to the deck object; nothing in this class reads it.
		/// </summary>
		public GameObject eDeck;
		public GameObject eComment;
		// Use this for initialization
		void Awake () {
		}
	}
}
