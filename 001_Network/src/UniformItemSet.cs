/*
 * Names the five avatar items (shirt, pants, socks, shoes, gloves) that make up one uniform set.
 * It can check them against the ItemDataManager master, find which player type wears them, and
 * apply them to a UniformAvatarInfomation. The player type comes only from the shirt. Both IsValid
 * and SetupUniform depend on it, so the shirt decides which type every other part must match.
 */
using System;
using Newtonsoft.Json;

[JsonSerializable]
public class UniformItemSet : System.ICloneable
{
	public int shirt_item_id = 0;
	public int pants_item_id = 0;
	public int socks_item_id = 0;
	public int shoes_item_id = 0;
	public int gloves_item_id = 0;

	public override string ToString()
	{
		return JSONObject.toJson(this);
	}

	public object Clone()
	{
		UniformItemSet src = new UniformItemSet();
		src.CopyFrom(this);
		return src;
	}

	public void CopyFrom(UniformItemSet src)
	{
		if (null == src)
		{
			return;
		}

		this.shirt_item_id = src.shirt_item_id;
		this.pants_item_id = src.pants_item_id;
		this.socks_item_id = src.socks_item_id;
		this.shoes_item_id = src.shoes_item_id;
		this.gloves_item_id = src.gloves_item_id;
	}

	/** セットアイテムIDが正しいかチェックする */
	public bool IsValid()
	{
		// Each row pairs a slot's item id with the part type that slot expects. The loop can then
		// check all five slots with the same rules.
		int[][] check_data = new int[][] {
			new int[] { shirt_item_id, (int)ItemAvatarPartType.SHIRT },
			new int[] { pants_item_id, (int)ItemAvatarPartType.TROUSERS },
			new int[] { socks_item_id, (int)ItemAvatarPartType.SOCKS },
			new int[] { shoes_item_id, (int)ItemAvatarPartType.SHOES },
			new int[] { gloves_item_id, (int)ItemAvatarPartType.GLOVE }
		};

		// The type comes only from the shirt. For example, an unknown shirt gives FieldPlayer, and
		// then any known pants, socks, shoes or gloves must also be FieldPlayer items.
		PlayerAvatarType player_type = GetPlayerType();
		foreach (var data in check_data)
		{
			int item_id = data[0];
			ItemAvatarPartType part = (ItemAvatarPartType)data[1];

			// アイテムIDが0以下は許可しない
			if (item_id <= 0)
				return false;

			// マスターから引けないアイテムは不正データではないと判定します
			ItemData item = ItemDataManager.Get(item_id);
			// An id missing from the master passes, but an id of 0 or less has already failed. A
			// set with gloves_item_id 0 is therefore invalid even if the other four parts are
			// correct.
			if (item == null)
				continue;

			// アバター以外のカテゴリのアイテム参照は許可しない
			if (item.category != ItemCategoryId.AVATAR)
				return false;

			// 装備位置が合わないアイテムの参照は許可しない
			if (item.avatar_part_type != part)
				return false;

			// 選手種別が合わないアイテムの参照は許可しない
			if (item.avatar_player_type != player_type)
				return false;
		}
		return true;
	}

	/** このユニフォームをつける選手の種類を取得する */
	public PlayerAvatarType GetPlayerType()
	{
		// Only the shirt is looked up. If the master has no item for it, the type falls back to
		// FieldPlayer.
		ItemData[] item_data = new ItemData[]
		{
			ItemDataManager.Get(shirt_item_id)
		};

		foreach (ItemData i in item_data)
		{
			if (i != null)
			{
				return i.avatar_player_type;
			}
		}
		return PlayerAvatarType.FieldPlayer;
	}

	public void SetupUniform(ref UniformAvatarInfomation[] uniforms)
	{
		if (uniforms == null)
		{
			return;
		}

		PlayerAvatarType playerType = GetPlayerType();
		// The array is indexed by the player type's enum value. An array with no entry at that
		// index throws IndexOutOfRangeException.
		UniformAvatarInfomation uniform = uniforms[(int)playerType];
		SetupUniform(ref uniform);
	}

	public void SetupUniform(ref UniformAvatarInfomation uniform)
	{
		if (uniform == null)
		{
			return;
		}

		// The player type is set before any part is applied, even when every slot is empty or
		// unknown.
		uniform.player_type = GetPlayerType();

		// Parts are applied in the order shirt, pants, socks, shoes, gloves. A slot with an id of
		// 0 or less, or an id missing from the master, is skipped and leaves the uniform as it was
		// for that part.
		if (shirt_item_id > 0)
		{
			ItemData item = ItemDataManager.Get(this.shirt_item_id);
			if (item != null)
			{
				item.SetupUniform(ref uniform);
			}
		}

		if (pants_item_id > 0)
		{
			ItemData item = ItemDataManager.Get(this.pants_item_id);
			if (item != null)
			{
				item.SetupUniform(ref uniform);
			}
		}
		if (socks_item_id > 0)
		{
			ItemData item = ItemDataManager.Get(this.socks_item_id);
			if (item != null)
			{
				item.SetupUniform(ref uniform);
			}
		}

		if (shoes_item_id > 0)
		{
			ItemData item = ItemDataManager.Get(this.shoes_item_id);
			if (item != null)
			{
				item.SetupUniform(ref uniform);
			}
		}

		if (gloves_item_id > 0)
		{
			ItemData item = ItemDataManager.Get(this.gloves_item_id);
			if (item != null)
			{
				item.SetupUniform(ref uniform);
			}
		}
	}

	/// <summary>
	/// item_id が既に装備に使われているかを調べます
	/// </summary>
	public bool CheckUse(int item)
	{
		// Ids of 0 or less are never reported as in use, so CheckUse(0) is false even when an
		// empty slot holds 0.
		if (item <= 0)
			return false;

		if (this.shirt_item_id == item)
			return true;
		if (this.pants_item_id == item)
			return true;
		if (this.socks_item_id == item)
			return true;
		if (this.shoes_item_id == item)
			return true;
		if (this.gloves_item_id == item)
			return true;

		return false;
	}
}
