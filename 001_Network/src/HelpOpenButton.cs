/*
 * Opens the help window for the given id, or shows a simple tutorial.
 */
using UnityEngine;

public class HelpOpenButton : MonoBehaviour
{
	[SerializeField]
	[Tooltip("簡易チュートリアルを起動する場合は設定")]
	protected SimpleTutorialManager.Mode m_SimpleTutorial = SimpleTutorialManager.Mode.MAX;

	public void OnClick( int id ) 
	{
		// Values of 9 or more, including the default, open the help window.
		if ((int)m_SimpleTutorial >= 9)
		{
			this.StartCoroutine(HelpWindowManager.mInstance.Open((HelpDefine.HelpID)id));
		}
		else
		{
			SimpleTutorialManager.Show(m_SimpleTutorial, null);
		}
	}
}
