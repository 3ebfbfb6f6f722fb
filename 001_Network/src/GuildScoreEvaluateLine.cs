/*
 * Holds the three text cells (title, result, point) of one evaluation row.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildScoreEvaluateLine : MonoBehaviour
{
	[SerializeField]
	public Text[]	eText	= new Text[3];

	void OnApplicationQuit()
	{
		Destroy( this );
	}
}
