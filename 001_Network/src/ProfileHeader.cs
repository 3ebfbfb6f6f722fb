/*
 * Fills a profile header with the player's nationality short name, foot, level, uniform number,
 * weight and awakening level, building on ProfileInfo. SetPlayerParams runs the base setup and
 * then each part in turn.
 */
using PlayerAvatar;
using UnityEngine;
using UnityEngine.UI;

public class ProfileHeader : ProfileInfo
{
	public Text eNationaliShortNameText;

	public GameObject[] eFoot;

	public LvViewer eLv;

	public GameObject eNumberText;

	public Text eWeightText;

	public Text eAwakeText;

	/// <summary>
	/// The later steps read m_player rather than _player, so the single-argument base call comes
	/// first.
	/// </summary>
	public virtual void SetPlayerParams(Player _player, ProfileWindow.DispType _type)
	{
		this.SetPlayerParams(_player);
		this.SetFootIcon();
		this.eLv.SetPlayerParams(this.m_player, _type);
		this.SetUniformNumber(_player);
		this.SetWeight(_player);
		this.SetAwake(_player);
	}

	/// <summary>
	/// The base nationality setup runs even when the short-name text is missing. The short name is
	/// set only when data for the ID is found.
	/// </summary>
	protected override void SetNationality()
	{
		base.SetNationality();
		int mNationalityID = this.m_player.mNationalityID;
		if (this.eNationaliShortNameText == null)
		{
			return;
		}
		NationalityData nationalityData = NationalityDataManager.Get(mNationalityID);
		if (nationalityData != null)
		{
			this.eNationaliShortNameText.GetComponent<Text>().text = nationalityData.short_name;
		}
	}

	protected virtual void SetFootIcon()
	{
		// Requires exactly three foot objects. The object whose index equals mFoot is shown, and
		// an mFoot outside 0 to 2 hides all three.
		if (this.eFoot == null || this.eFoot.Length != 3)
		{
			return;
		}
		for (int i = 0; i < 3; i++)
		{
			this.eFoot[i].SetActive(i == this.m_player.mFoot);
		}
	}

	public void SetUniformNumber(Player _player)
	{
		int mOtherUniformNumber = _player.mOtherUniformNumber;
		// A number below the avatar minimum shows "-" centred at x 0; a real number sits at x -1.
		if (mOtherUniformNumber < PlayerAvatar.AvatarDefine.UNIFORM_NUMBER_MIN)
		{
			this.eNumberText.GetComponent<Text>().text = "-";
			this.eNumberText.transform.localPosition = new Vector3(0f, -8f, 0f);
		}
		else
		{
			this.eNumberText.GetComponent<Text>().text = mOtherUniformNumber.ToString();
			this.eNumberText.transform.localPosition = new Vector3(-1f, -8f, 0f);
		}
	}

	public void SetWeight(Player _player)
	{
		if (this.eWeightText == null || _player == null)
		{
			return;
		}
		string format = TextDataManager.Change("MSG_COMMON_T_PLAYER_WEIGHT_NUM");
		this.eWeightText.GetComponent<Text>().text = TextFormatter.Format(format, new object[]
		{
			_player.mWeight
		});
	}

	public void SetAwake(Player _player)
	{
		if (this.eAwakeText == null || _player == null)
		{
			return;
		}
		// The awake text is shown only for a positive awake level on a Pc-type footballer, though
		// it is formatted even when hidden.
		this.eAwakeText.transform.gameObject.SetActive(_player.mAwakeLevel > 0 && _player.mFootballerType == OwnedFootballerType.Pc);
		string format = TextDataManager.Change("MSG_COMMON_T_PLAYER_AWAKE");
		this.eAwakeText.GetComponent<Text>().text = TextFormatter.Format(format, new object[]
		{
			_player.mAwakeLevel
		});
	}
}
