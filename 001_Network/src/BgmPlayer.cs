/*
 * Plays a looping result track chosen by e_BgmType whenever OnBgm is called.
 */
using UnityEngine;

public class BgmPlayer : MonoBehaviour
{
	enum Type
	{
		WIN = 0,
		DRAW,
		LOSE,
		MAX
	}
	public int e_BgmType;

	void Start ()
	{
	}
	void Update ()
	{
	}
	public void OnBgm()
	{
		Type type = (Type)e_BgmType;
		if (type == Type.WIN) {
			Sound.Play(Sound.BGM.ID_009, true);
		} else if (type == Type.DRAW) {
			Sound.Play(Sound.BGM.ID_010, true);
		} else {
			// Any value other than 0 or 1, including MAX or out-of-range ints, plays this track.
			Sound.Play(Sound.BGM.ID_011, true);
		}
	}
}
