/*
 * Colours an 18-cell pitch heat map by a field player's aptitude per cell, using one of four
 * five-colour palettes picked by position category. Goalkeepers are shown on a separate keeper
 * image and leave every cell in the default colour. In the formation scene the cell for the
 * player's bonus position flashes. A colour-scale legend is filled from the same palette, and the
 * view switches between the aptitude numbers and the position graphic.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeatMapViewer : MonoBehaviour
{
	private static int BOADER_LINE = 0;
	public Color[] eFwColorSetting = new Color[5];
	public Color[] eMfColorSetting = new Color[5];
	public Color[] eDfColorSetting = new Color[5];
	public Color[] eGkColorSetting = new Color[5];
	public Image[] ePosImg = new Image[18];			// カラーを変更する画像_y+ x. y_field = (field_y / 3) - 3
	public Image[] eFlashImg = new Image[18];
	public Image eKeeperImg;
	public Image eKeeperFlashImg;
	public Image[] eColorScale;
	public GameObject ePosObj;
	public GameObject eAptitudeObj;
	public Text[] eAptitudeText = new Text[18];

	/// <summary>
	/// The first forward colour is used as the neutral default for unused cells.
	/// </summary>
	private Color getDefaultColor()
	{
		if (eFwColorSetting != null) {
			return eFwColorSetting [0];
		}
		return Color.black;
	}
	/// <summary>
	/// Unknown categories get null.
	/// </summary>
	private Color[] getColorList(int _category)
	{
		switch(_category)
		{
		case (int)PositionId.FW:
			return	eFwColorSetting;
		case (int)PositionId.MF:
			return	eMfColorSetting;
		case (int)PositionId.DF:
			return	eDfColorSetting;
		case (int)PositionId.GK:
			return	eGkColorSetting;
		default:
			break;
		}
		return null;
	}

    public void SetPlayer(Player _player)
    {
		if (_player == null) {
			return;
		}
		FieldPlayer fp = _player.gameObject.GetComponent<FieldPlayer>();

		Color[] clist = null;

		if (fp != null) {
			int category = fp.mPositionCategory;
			eKeeperImg.color = getDefaultColor();
			eKeeperFlashImg.gameObject.SetActive (false);

			clist = getColorList (category);
			if (clist != null) {
				for(int i=0; i<18; ++i){
					// Aptitude is mapped to one of five colour steps: 0 to 10 give step 0, 11 to
					// 20 give step 1, 25 gives (25-1)/10 = 2, and 41 or more are capped at step 4.
					int color_no = (fp.mAptitude[i] - 1) ;
					if (color_no < 0) {
						color_no = 0;
					}
					color_no = color_no / 10;
					if (color_no > 4) {
						color_no = 4;
					}
					ePosImg[i].color = clist[color_no];
					// A cell flashes only in the formation scene, for position ids below 10, and
					// only when the player's bonus position matches this cell.
					if (SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.FORMATION && fp.mPositionID < 10 && fp.GetPositionBonusID(fp.mPositionID) == i) {
						eFlashImg [i].gameObject.SetActive (true);
					} else {
						eFlashImg [i].gameObject.SetActive (false);
					}
					eAptitudeText[i].text = fp.mAptitude[i].ToString();
				}
				fp.Positioning(fp.mPositionID);
			}
		} else {
			// Keepers get the strongest keeper colour, and they flash only in the formation scene
			// when their position id is 0.
			eKeeperImg.color = eGkColorSetting[4];
			GoalKeeper gp = _player.gameObject.GetComponent<GoalKeeper> ();
			if (SceneChanger.Instance.GetNowScene() == SceneChanger.SceneName.FORMATION && gp != null && gp.mPositionID == 0) {
				eKeeperFlashImg.gameObject.SetActive (true);
			} else {
				eKeeperFlashImg.gameObject.SetActive (false);
			}

			int category = (int)PositionId.GK;
			clist = getColorList (category);
			for(int i=0; i<18; ++i){
				ePosImg[i].color = getDefaultColor();
				eFlashImg [i].gameObject.SetActive (false);
			}
		}

		if (eColorScale != null) {
			int start = 0;
			// Legend entry i takes palette colour i, repeating the last colour if there are more
			// entries than colours; alpha is forced to full so that faded palette colours still
			// show in the legend.
			for(int i=0; i<eColorScale.Length; ++i){
				if(start >= clist.Length){
					start = clist.Length - 1;
				}
				Color col = clist[start];
				if (col.a < 1.0f) {
					col.a = 1.0f;
				}
				eColorScale[i].color = col;
				start++;
			}
		}

		SetAptitudeView (fp != null);
    }

	/// <summary>
	/// Field players see the aptitude numbers, and keepers see the position object instead.
	/// </summary>
	private void SetAptitudeView(bool is_fp){
		ePosObj.SetActive (!is_fp);
		eAptitudeObj.SetActive (is_fp);
	}
}
