using UnityEngine;

/// <summary>
/// Keeps the seven bench panels of the formation screen in sync with a team's substitutes.
/// </summary>
public class BenchManager : MonoBehaviour
{
	public GameObject[] ePlayer = new GameObject[7];

	private PlayerPanel[] m_benchPlayer;

	private void Awake()
	{
		this.m_benchPlayer = new PlayerPanel[this.ePlayer.Length];
		for (int i = 0; i < this.ePlayer.Length; i++)
		{
			this.m_benchPlayer[i] = this.ePlayer[i].FindComponent<PlayerPanel>();
		}
	}

	public void SetDisp(bool _disp)
	{
		base.gameObject.SetActive(_disp);
	}

	public void SetDisp(int _index, bool _disp)
	{
		this.ePlayer[_index].SetActive(_disp);
	}

	public void SetPanelObjectActive(int _index, bool _active, bool _dispgauge)
	{
		this.m_benchPlayer[_index].SetPanelObjectActive(_active, _dispgauge);
	}

	public void SetPlayer(Player _player, int _index)
	{
		// The image is reset before the new player is bound, as on the field; his position, total and rarity shown, as a
		// reserve's are.
		this.m_benchPlayer[_index].ResetImage();
		this.m_benchPlayer[_index].SetPlayer(_player, PlayerPanelBase.Category.Bench, true);
		this.m_benchPlayer[_index].UpdateParam();
	}

	/// <summary>
	/// Number of slots holding a player; the next substitute goes to this index.
	/// </summary>
	public int GetBenchNum()
	{
		int benchCount = 0;
		for (int i = 0; i < this.m_benchPlayer.Length; i++)
		{
			if (this.m_benchPlayer[i].mPlayer != null)
			{
				benchCount++;
			}
		}
		return benchCount;
	}

	public void UpdateParam()
	{
		for (int i = 0; i < this.m_benchPlayer.Length; i++)
		{
			if (this.m_benchPlayer[i].mPlayer != null)
			{
				this.m_benchPlayer[i].UpdateParam();
			}
		}
	}

	public void ResetPanel()
	{
		for (int i = 0; i < this.m_benchPlayer.Length; i++)
		{
			this.m_benchPlayer[i].Reset();
		}
	}

	public void SetInactive()
	{
		for (int i = 0; i < this.ePlayer.Length; i++)
		{
			this.ePlayer[i].SetActive(false);
		}
	}

	public void SetHeaderStaminaEnable(bool _enable)
	{
		for (int i = 0; i < this.m_benchPlayer.Length; i++)
		{
			this.m_benchPlayer[i].eHeaderStamina.SetActive(_enable);
		}
	}
}
