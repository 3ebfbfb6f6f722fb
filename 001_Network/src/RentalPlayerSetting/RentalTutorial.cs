/*
 * Declares an empty menu scene class that inherits all of its behaviour from
 * SceneBaseInMenuCommon.
 */
using UnityEngine;

namespace RentalPlayerSetting
{
	public class RentalTutorial : SceneBaseInMenuCommon
	{
	}
}
