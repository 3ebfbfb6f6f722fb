using UnityEngine;

namespace FormationMenu
{
	/// <summary>
	/// Base of the menus FormationScene opens: the scene reads mNext each frame and moves on when
	/// a menu sets it.
	/// </summary>
	public class Base : MonoBehaviour
	{
		/// <summary>
		/// FORMATION is the only menu object (MAX menus); STOCKYARD_STARTING to __STOCKYARD_LAST__
		/// go to the stockyard, the ends from INIT to GIVEUPEND leave the scene.
		/// </summary>
		public enum STATE
		{
			INVALID = -1,
			FORMATION,
			MAX,
			STOCKYARD_STARTING = MAX,
			CLUBHOUSEEND,
			__STOCKYARD_LAST__ = CLUBHOUSEEND,
			INIT,
			END = INIT,
			GAMEEND,
			GAMESTOPEND,
			GIVEUPEND,
		}

		public STATE mNext = STATE.INVALID;
		public bool mTouchable;

		void Awake()
		{
			awake();
		}

		public virtual void awake()
		{
		}

		public virtual void Init()
		{
		}

		public virtual void Exit()
		{
		}

		public void ResetNext()
		{
			mNext = STATE.INVALID;
		}
	}
}
