/*
 * Shows a timed UI board for a target and takes part in stacking against other boards under the
 * same grandparent. DrawBoard must run before Start, or Start exits without setup, and SetTarget
 * must run before the first Update, which reads the trigger's position. On Start the board brings
 * its canvas to the front and, if the latest same-team board is still early in its show, shifts
 * itself lower or merges into that board. Update slides it sideways and advances t, and the parent
 * is destroyed once t reaches timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;

public class ShowingParameterKai : MonoBehaviour {
	public float timer;
	public float speed;
	private bool isDone = false;
	/// <summary>
	/// Holds the trigger's first x, then a signed offset whose sign picks the slide direction.
	/// </summary>
	private float dx=0f;
	public Text paramType;
	public RawImage eEmblem;

	private GameObject player=null;
	/// <summary>
	/// Elapsed shown time scaled by mTimeScale; other boards read it when deciding to stack or
	/// merge.
	/// </summary>
	private float t=0f;
	private GameObject trigger;
	private bool isDestroying = false;

	[SerializeField]
	private float eLowerPositionOffset = -24f;

	[SerializeField]
	private float eSkillBoardEnterAnimTime = 0.5f;

	[SerializeField]
	private float eSkillBoardExitAnimTime = 1.2f;

	[SerializeField]
	private float eSkillBoardExpandDuration = 1.2f;

	public bool eIsNoExpandedTime = false;

	/// <summary>
	/// Set to 0 during the expand hold so t stops advancing.
	/// </summary>
	private float mTimeScale = 1f;

	public void SetTarget (GameObject go) {
		trigger = go;
	}

	public void DrawBoard (GameObject target, float duration)
	{
		player = target;
		timer = duration;
	}

	public bool IsPlayerTeam { get; set; }
	public bool IsSubBoard { get; set; }	//no.avoid effecting to the same skill board
	public bool HasSubBoard { get; set; }	//no.avoid effecting to the same skill board base

	private bool mIsLowerPos { get; set; }

	void Awake ()
	{
		mIsLowerPos = false;
	}
	
	IEnumerator Start () {
		if (player == null) {
			yield break;
		}

		if (!isDestroying) {
			GetComponentInParent<Canvas>().enabled = true;
			transform.parent.SetAsLastSibling();

			if (!IsSubBoard)	//no.avoid effecting to the same skill board
			{
				// Keeps same-team, non-sub boards other than this one, newest parent sibling index
				// first, so element 0 is the most recently raised.
				var skillboards = transform.parent.parent.GetComponentsInChildren<ShowingParameterKai> ();
				skillboards = skillboards.Where (showing => {
					if (showing.Equals (this) || showing.IsPlayerTeam != IsPlayerTeam || showing.IsSubBoard)
						return false;
					return true;	//no.avoid effecting to the same skill board					
				}).OrderByDescending (dto => dto.transform.parent.GetSiblingIndex ()).ToArray ();
				//next skillboard in the showing list, priority: latest skillboard	
				if (skillboards.Length > 0) {
					var nexttarget = skillboards [0];
					if (nexttarget.t < this.eSkillBoardExitAnimTime) {
						// Lower only when the newest board is not already lower and this board has
						// no sub board, so boards alternate positions.
						this.mIsLowerPos = !nexttarget.mIsLowerPos && !this.HasSubBoard || false;	//no.avoid effecting to the same skill board

						if (this.mIsLowerPos) {
							this.transform.Translate (0, eLowerPositionOffset, 0);
						}

						// Same player and same text means a duplicate, so this board is removed
						// and the existing one is held open longer.
						if (!eIsNoExpandedTime && !this.HasSubBoard && !nexttarget.HasSubBoard && nexttarget.player != null && nexttarget.player.Equals(this.player) && nexttarget.paramType.text == this.paramType.text) {
							this.DestroyAll ();
							nexttarget.continueShowing ();
						}
					}
				}
			}
		}
	}

	private void continueShowing()
	{
		StopAllCoroutines();
		StartCoroutine(continueShowingDetail());
	}

	IEnumerator continueShowingDetail()
	{
		var animator = GetComponentInParent<Animator> ();
		animator.speed = 1;
		mTimeScale = 1f;

		// Example: enter time 0.5, t 0.2 gives 0.3 skipped, so the hold below lasts 1.2 - 0.3 =
		// 0.9 seconds.
		var skipped = Mathf.Clamp(eSkillBoardEnterAnimTime - t, 0, eSkillBoardEnterAnimTime);

		while (t < eSkillBoardEnterAnimTime)
		{
			yield return 0;
		}
		// Freeze both the animation and t for the hold.
		animator.speed = 0;
		mTimeScale = 0f;

		yield return new WaitForSeconds (eSkillBoardExpandDuration - skipped);

		animator.speed = 1;
		mTimeScale = 1f;
	}
	
	void Update () {
		if (!isDone) {
			isDone = isDoneGetTriggerPosition (trigger);
		} else {
			if (dx > 0) {
				transform.Translate (Vector3.right * Time.deltaTime * speed);
			} else {
				transform.Translate (Vector3.left * Time.deltaTime * speed);
			}
			// Doubling keeps the sign, so the first chosen direction holds.
			dx += dx;
		} 
		t += Time.deltaTime * mTimeScale;

		if (t >= timer) {
			DestroyAll ();
		}
	}


	/// <summary>
	/// First call records the x and returns false; the next stores new minus old, e.g. 100 then 130
	/// gives 30, sliding right.
	/// </summary>
	bool isDoneGetTriggerPosition (GameObject target){
		var g = GameObject.Find ("GUICamera");
		var gui = GameObject.Find ("CutSceneCamera");
		
		var cp = target.gameObject.transform.position;
		// Projects from the cutscene camera to screen, then back into world space through the GUI
		// camera.
		cp = gui.GetComponent<Camera> ().WorldToScreenPoint (cp);
		cp = g.GetComponent<Camera> ().ScreenToWorldPoint (cp);
		
		if (dx == 0) {
			this.dx = cp.x;
			return false;
		} else {
			dx = (dx - cp.x) * -1;
		}

		return true;
	}

	public void DestroyAll ()
	{
		// Removes the parent, taking the whole board with it.
		isDestroying = true;
		Destroy (this.gameObject.transform.parent.gameObject);
	}

}
