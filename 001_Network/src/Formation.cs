/*
 * Keeps a single Formation component under TeamManager's GameObject that holds pitch layouts and
 * per-formation data for 32 formations. GetInstance creates the object on first use, and Awake
 * registers it, builds ten pitch points per formation from 26 shared base points, then copies
 * names, sequence numbers, position bonuses, offense priorities and defense adjustments from
 * FormationDataManager. Arrays are indexed by FormationType value 0 to 31, while data records use
 * ids 1 to 32. DestroyManager and OnDestroy clear the static instance.
 */
using System;
using UnityEngine;

public class Formation : MonoBehaviour
{
	public enum FormationType
	{
		_4_4_2F,
		_4_4_2D,
		_4_2_2_2,
		_4_3_1_2,
		_4_1_3_2,
		_4_3_3F,
		_4_2_1_3,
		_4_1_2_3,
		_4_4_1_1,
		_4_2_3_1,
		_4_3_2_1,
		_3_4_1_2,
		_3_3_2_2,
		_3_2_3_2,
		_3_4_3F,
		_3_4_3D,
		_3_2_2_3,
		_3_3_1_3,
		_3_4_2_1,
		_3_2_4_1,
		_3_2_5_0,
		_4_2_4_0,
		_3_3_4_0,
		_4_1_5_0,
		_5_1_3_1,
		_5_2_2_1,
		_5_3_1_1,
		_5_4_1D,
		_5_4_1F,
		_5_1_2_2,
		_5_2_1_2,
		_5_3_2F,
		All
	}

	public enum PositionBonus
	{
		CenterBack,
		LeftSideBack,
		RightSideBack,
		DeffensiveHalf,
		CenterHalf,
		LeftMidFielder,
		RightMidFielder,
		LeftSideHalf,
		RightSideHalf,
		LeftSideAttacker,
		RightSideAttacker,
		OffensiveHalf,
		ShadowStriker,
		Forward,
		LeftWing,
		RightWing,
		CenterForward,
		Striker,
		All
	}

	/// <summary>
	/// One array per formation index 0 to 31, filled in Awake; index 32 (All) has no entry.
	/// </summary>
	public Vector2[][] mFormations = new Vector2[32][];

	/// <summary>
	/// Instance field, unlike the static name, sequence, offense and defense tables below, which
	/// are shared across instances.
	/// </summary>
	public int[][] mPositionBonus = new int[32][];

	public static string[] mNames = new string[32];

	public static int[] mSeqs = new int[32];

	public static int[][] mOffensePriority = new int[32][];

	public static int[][] mDefenseAdjustment = new int[32][];

	private static Formation m_instance = null;

	/// <summary>
	/// Maps a 0-based PositionBonus value to a 1-based id: 0 gives 1, 17 gives 18. Anything below 0
	/// or from 18 up, including PositionBonus.All (18), gives 0.
	/// </summary>
	public static int GetPositionBonusID(int position_bonus_id)
	{
		if (position_bonus_id < 0 || position_bonus_id >= 18)
		{
			return 0;
		}
		return position_bonus_id + 1;
	}

	/// <summary>
	/// Returns the back-line size for a formation index, matching the first digit of the
	/// FormationType name: 0 (_4_4_2F) gives 4, 22 (_3_3_4_0) gives 3, 24 (_5_1_3_1) gives 5.
	/// </summary>
	public static int GetLastLineNum(int formation_id)
	{
		int result = 0;
		switch (formation_id)
		{
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
		case 21:
		case 23:
			result = 4;
			break;
		case 11:
		case 12:
		case 13:
		case 14:
		case 15:
		case 16:
		case 17:
		case 18:
		case 19:
		case 20:
		case 22:
			result = 3;
			break;
		case 24:
		case 25:
		case 26:
		case 27:
		case 28:
		case 29:
		case 30:
		case 31:
			result = 5;
			break;
		default:
			// Any index outside 0 to 31, including FormationType.All (32), throws.
			throw new Exception("wrong formation_id=" + formation_id);
		}
		return result;
	}

	public static Formation mInstance
	{
		get
		{
			return Formation.GetInstance();
		}
	}

	/// <summary>
	/// AddComponent runs Awake straight away on the new active GameObject, and Awake sets
	/// m_instance, so the return value is filled on the first call.
	/// </summary>
	public static Formation GetInstance()
	{
		if (Formation.m_instance == null)
		{
			GameObject gameObject = new GameObject();
			gameObject.AddComponent<Formation>();
			gameObject.name = "Formation";
			// Parenting under TeamManager means TeamManager.mInstance is read, and must exist,
			// whenever the instance is first created.
			gameObject.transform.SetParent(TeamManager.mInstance.gameObject.transform);
		}
		return Formation.m_instance;
	}

	public static void DestroyManager()
	{
		if (Formation.m_instance == null)
		{
			return;
		}
		UnityEngine.Object.Destroy(Formation.m_instance.gameObject);
		// Clearing the field lets the next GetInstance call build a new instance.
		Formation.m_instance = null;
	}

	/// <summary>
	/// Reads data ids 1 to 32 into indexes 0 to 31; a null record for any id would throw when its
	/// name is read.
	/// </summary>
	private void getFormationData()
	{
		for (int i = 0; i < 32; i++)
		{
			FormationData formationData = FormationDataManager.Get(i + 1);
			Formation.mNames[i] = formationData.name;
			Formation.mSeqs[i] = formationData.seq;
			this.mPositionBonus[i] = formationData.position_bonus;
			Formation.mOffensePriority[i] = formationData.offense_priority;
			Formation.mDefenseAdjustment[i] = formationData.defense_adjustment;
		}
	}

	private void Awake()
	{
		// A second Formation destroys its own GameObject and keeps the first one registered.
		if (Formation.m_instance != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		Formation.m_instance = this;
		// The first coordinate is depth and the second is width; apart from the centre line at 0,
		// base points come in pairs mirrored across 0, such as vector4 (6, -2.5) and vector5 (6,
		// 2.5).
		Vector2 vector = new Vector2(6f, 0f);
		Vector2 vector2 = new Vector2(6f, -6f);
		Vector2 vector3 = new Vector2(6f, 6f);
		Vector2 vector4 = new Vector2(6f, -2.5f);
		Vector2 vector5 = new Vector2(6f, 2.5f);
		Vector2 vector6 = new Vector2(6f, -4.1f);
		Vector2 vector7 = new Vector2(6f, 4.1f);
		// At depth 7, the outer back-line points sit slightly ahead of the depth-6 ones.
		Vector2 vector8 = new Vector2(7f, -8.2f);
		Vector2 vector9 = new Vector2(7f, 8.2f);
		Vector2 vector10 = new Vector2(12.6f, -2.5f);
		Vector2 vector11 = new Vector2(12.6f, 2.5f);
		Vector2 vector12 = new Vector2(16.6f, -2.5f);
		Vector2 vector13 = new Vector2(16.6f, 2.5f);
		Vector2 vector14 = new Vector2(14.6f, -6f);
		Vector2 vector15 = new Vector2(14.6f, 6f);
		Vector2 vector16 = new Vector2(12.6f, 0f);
		Vector2 vector17 = new Vector2(16.6f, -8.2f);
		Vector2 vector18 = new Vector2(16.6f, 8.2f);
		Vector2 vector19 = new Vector2(20.1f, 0f);
		Vector2 vector20 = new Vector2(20.1f, -6f);
		Vector2 vector21 = new Vector2(20.1f, 6f);
		Vector2 vector22 = new Vector2(26.7f, -2.5f);
		Vector2 vector23 = new Vector2(26.7f, 2.5f);
		Vector2 vector24 = new Vector2(26.7f, 0f);
		Vector2 vector25 = new Vector2(25.6f, -6f);
		Vector2 vector26 = new Vector2(25.6f, 6f);
		// In each layout the leading entries are the depth-6 or depth-7 points, and their count
		// equals GetLastLineNum for that index: 4 here, 3 from index 11, and 5 from index 24.
		this.mFormations[0] = new Vector2[]
		{
			vector4,
			vector5,
			vector8,
			vector9,
			vector12,
			vector13,
			vector17,
			vector18,
			vector22,
			vector23
		};
		this.mFormations[1] = new Vector2[]
		{
			vector4,
			vector5,
			vector8,
			vector9,
			vector16,
			vector17,
			vector18,
			vector19,
			vector22,
			vector23
		};
		this.mFormations[2] = new Vector2[]
		{
			vector4,
			vector5,
			vector8,
			vector9,
			vector10 + new Vector2(1f, -1f),
			vector11 + new Vector2(1f, 1f),
			vector17 + new Vector2(3f, 0f),
			vector18 + new Vector2(3f, 0f),
			vector22,
			vector23
		};
		this.mFormations[3] = new Vector2[]
		{
			vector4,
			vector5,
			vector8,
			vector9,
			vector14,
			vector16,
			vector15,
			vector19,
			vector22,
			vector23
		};
		this.mFormations[4] = new Vector2[]
		{
			vector4,
			vector5,
			vector8,
			vector9,
			vector16,
			vector20 + new Vector2(-1f, 0f),
			vector19 + new Vector2(-1f, 0f),
			vector21 + new Vector2(-1f, 0f),
			vector22,
			vector23
		};
		this.mFormations[5] = new Vector2[]
		{
			vector4,
			vector5,
			vector8,
			vector9,
			vector14 + new Vector2(1f, 0f),
			vector16 + new Vector2(3f, 0f),
			vector15 + new Vector2(1f, 0f),
			vector25,
			vector26,
			vector24
		};
		this.mFormations[6] = new Vector2[]
		{
			vector4,
			vector5,
			vector8,
			vector9,
			vector10,
			vector11,
			vector19,
			vector25,
			vector26,
			vector24
		};
		this.mFormations[7] = new Vector2[]
		{
			vector4,
			vector5,
			vector8,
			vector9,
			vector16 + new Vector2(-1f, 0f),
			vector20 + new Vector2(-2f, 2f),
			vector21 + new Vector2(-2f, -2f),
			vector25,
			vector26,
			vector24
		};
		this.mFormations[8] = new Vector2[]
		{
			vector4,
			vector5,
			vector8,
			vector9,
			vector10,
			vector11,
			vector17,
			vector18,
			vector19,
			vector24
		};
		this.mFormations[9] = new Vector2[]
		{
			vector4,
			vector5,
			vector8,
			vector9,
			vector10,
			vector11,
			vector20,
			vector19,
			vector21,
			vector24
		};
		this.mFormations[10] = new Vector2[]
		{
			vector4,
			vector5,
			vector8,
			vector9,
			vector14,
			vector16,
			vector15,
			vector20 + new Vector2(0f, 2f),
			vector21 + new Vector2(0f, -2f),
			vector24
		};
		this.mFormations[11] = new Vector2[]
		{
			vector2,
			vector,
			vector3,
			vector10,
			vector11,
			vector17,
			vector18,
			vector19,
			vector22,
			vector23
		};
		this.mFormations[12] = new Vector2[]
		{
			vector2,
			vector,
			vector3,
			vector16,
			vector17 + new Vector2(-1f, 0f),
			vector18 + new Vector2(-1f, 0f),
			vector20 + new Vector2(0f, 2f),
			vector21 + new Vector2(0f, -2f),
			vector22,
			vector23
		};
		this.mFormations[13] = new Vector2[]
		{
			vector2,
			vector,
			vector3,
			vector10,
			vector11,
			vector20,
			vector19,
			vector21,
			vector22,
			vector23
		};
		this.mFormations[14] = new Vector2[]
		{
			vector2,
			vector,
			vector3,
			vector12 + new Vector2(-1f, 0f),
			vector13 + new Vector2(-1f, 0f),
			vector17 + new Vector2(-1f, 0f),
			vector18 + new Vector2(-1f, 0f),
			vector25,
			vector26,
			vector24
		};
		this.mFormations[15] = new Vector2[]
		{
			vector2,
			vector,
			vector3,
			vector16,
			vector17,
			vector18,
			vector19,
			vector25,
			vector26,
			vector24
		};
		this.mFormations[16] = new Vector2[]
		{
			vector2,
			vector,
			vector3,
			vector10 + new Vector2(1f, -1f),
			vector11 + new Vector2(1f, 1f),
			vector20 + new Vector2(0f, 2f),
			vector21 + new Vector2(0f, -2f),
			vector25,
			vector26,
			vector24
		};
		this.mFormations[17] = new Vector2[]
		{
			vector2,
			vector,
			vector3,
			vector14,
			vector16,
			vector15,
			vector19,
			vector25,
			vector26,
			vector24
		};
		this.mFormations[18] = new Vector2[]
		{
			vector2,
			vector,
			vector3,
			vector10,
			vector11,
			vector17 + new Vector2(-1f, 0f),
			vector18 + new Vector2(-1f, 0f),
			vector20 + new Vector2(0f, 2f),
			vector21 + new Vector2(0f, -2f),
			vector24
		};
		this.mFormations[19] = new Vector2[]
		{
			vector2,
			vector,
			vector3,
			vector10,
			vector11,
			vector17 + new Vector2(2f, 0f),
			vector18 + new Vector2(2f, 0f),
			vector20 + new Vector2(0f, 2f),
			vector21 + new Vector2(0f, -2f),
			vector24
		};
		this.mFormations[20] = new Vector2[]
		{
			vector2,
			vector,
			vector3,
			vector10,
			vector11,
			vector20 + new Vector2(-2f, 0f),
			vector21 + new Vector2(-2f, 0f),
			vector19 + new Vector2(2f, 0f),
			vector25,
			vector26
		};
		this.mFormations[21] = new Vector2[]
		{
			vector4,
			vector5,
			vector8,
			vector9,
			vector10,
			vector11,
			vector20 + new Vector2(0f, 2f),
			vector21 + new Vector2(0f, -2f),
			vector25,
			vector26
		};
		this.mFormations[22] = new Vector2[]
		{
			vector2,
			vector,
			vector3,
			vector16,
			vector17 + new Vector2(-2f, 0f),
			vector18 + new Vector2(-2f, 0f),
			vector20 + new Vector2(0f, 2f),
			vector21 + new Vector2(0f, -2f),
			vector25,
			vector26
		};
		this.mFormations[23] = new Vector2[]
		{
			vector4,
			vector5,
			vector8,
			vector9,
			vector16,
			vector20 + new Vector2(-2f, 0f),
			vector21 + new Vector2(-2f, 0f),
			vector19,
			vector25,
			vector26
		};
		this.mFormations[24] = new Vector2[]
		{
			vector6,
			vector,
			vector7,
			vector8,
			vector9,
			vector16,
			vector20,
			vector19,
			vector21,
			vector24
		};
		this.mFormations[25] = new Vector2[]
		{
			vector6,
			vector,
			vector7,
			vector8,
			vector9,
			vector10,
			vector11,
			vector20 + new Vector2(0f, 2f),
			vector21 + new Vector2(0f, -2f),
			vector24
		};
		this.mFormations[26] = new Vector2[]
		{
			vector6,
			vector,
			vector7,
			vector8,
			vector9,
			vector14,
			vector16,
			vector15,
			vector19,
			vector24
		};
		this.mFormations[27] = new Vector2[]
		{
			vector6,
			vector,
			vector7,
			vector8,
			vector9,
			vector16,
			vector17,
			vector18,
			vector19,
			vector24
		};
		this.mFormations[28] = new Vector2[]
		{
			vector6,
			vector,
			vector7,
			vector8,
			vector9,
			vector12,
			vector13,
			vector17,
			vector18,
			vector24
		};
		this.mFormations[29] = new Vector2[]
		{
			vector6,
			vector,
			vector7,
			vector8,
			vector9,
			vector16,
			vector20,
			vector21,
			vector22,
			vector23
		};
		this.mFormations[30] = new Vector2[]
		{
			vector6,
			vector,
			vector7,
			vector8,
			vector9,
			vector10,
			vector11,
			vector19,
			vector22,
			vector23
		};
		this.mFormations[31] = new Vector2[]
		{
			vector6,
			vector,
			vector7,
			vector8,
			vector9,
			vector14 + new Vector2(1f, 0f),
			vector16 + new Vector2(3f, 0f),
			vector15 + new Vector2(1f, 0f),
			vector22,
			vector23
		};
		// Runs after all layouts are built and after m_instance is set.
		this.getFormationData();
	}

	public void OnApplicationQuit()
	{
		// Quitting goes through the same instance cleanup as destruction.
		this.OnDestroy();
	}

	public void OnDestroy()
	{
		// Only the registered instance clears the static field; a duplicate removed in Awake
		// leaves it alone.
		if (Formation.m_instance == this)
		{
			// Destroys the component itself, not its GameObject, then clears the static reference.
			UnityEngine.Object.Destroy(Formation.m_instance);
			Formation.m_instance = null;
		}
	}
}
