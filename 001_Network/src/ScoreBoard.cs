using UnityEngine;

/// <summary>
/// Holds score, briefing and deck-cost boards; only deck-cost visibility is switched here.
/// </summary>
public class ScoreBoard : MonoBehaviour
{
	public GameObject mScoreBoardBack;
	public GameObject mBriefingBoard;
	public GameObject mDeckCostBoard;

	public GameObject mHelpButton;

	void Awake() {
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetDeckCost(bool enable)
	{
		mDeckCostBoard.SetActive(enable);
	}
}
