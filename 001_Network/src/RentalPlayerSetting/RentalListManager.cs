/*
 * Holds a drag panel and links it on Init when one is assigned.
 */
using UnityEngine;

namespace RentalPlayerSetting
{
	public class RentalListManager : MonoBehaviour 
	{
		public DragBase eDragPanel;

		public void Init()
		{
			if (eDragPanel != null)
			{
				eDragPanel.InitLink();
			}
		}
	}
}
