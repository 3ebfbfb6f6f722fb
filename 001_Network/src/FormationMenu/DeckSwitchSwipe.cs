/*
 * Turns a horizontal drag into a deck switch. The start position is recorded, and on release a
 * move beyond eSwipeThreshold calls the right handler for a leftward swipe and the left handler
 * for a rightward one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace FormationMenu
{
	public class DeckSwitchSwipe : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public DeckSwitchBtn eDeckController;

        public float eSwipeThreshold = 20;
        private Vector2 m_pushPos;

        public void OnBeginDrag(PointerEventData ped)
        {
            m_pushPos = ped.position;
        }

        public void OnDrag(PointerEventData ped)
        {

        }

        public void OnEndDrag(PointerEventData ped)
		{
			if( eDeckController != null && FormationTutorial.IsTutorialMatch() == false )
			{
				// Only x counts. Starting at 300 and ending at 270 gives -30 < -20, which switches
				// right.
				Vector2 vec = ped.position - m_pushPos;

				if( vec.x < -eSwipeThreshold )
				{
					eDeckController.OnClickDeckRight();
				}
				else if( vec.x > eSwipeThreshold )
				{
    			    eDeckController.OnClickDeckLeft();
    			}
            }
        }
    }
}
