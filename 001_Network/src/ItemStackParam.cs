/*
 * Stores owned item stacks keyed by item id. A null or zero category replaces the whole dictionary
 * through the base setter. Any other category edits the dictionary in place without raising
 * mOnSetup or updating mPrevValue.
 */
using UnityEngine;
using System.Collections.Generic;

//================================================================================
/// <summary>
/// ItemStack editer
/// </summary>
public class ItemStackParam : GameStateParam<Dictionary<int, ItemStack>>
{
	public void UpdateData(Dictionary<int, ItemStack> itemStack, int? category = null)
	{
		if (category == null || category == 0)
		{
			base.UpdateData(itemStack);
		}
		else
		{
			List<int> deleteList = new List<int>();

			foreach(KeyValuePair<int, ItemStack> item in m_value)
			{
				if (item.Value.category == category && category != null)
				{
					deleteList.Add(item.Key);
				}
			}

			// Keys are collected first and removed afterwards because a Dictionary cannot change
			// while it is being enumerated.
			foreach(int item in deleteList)
			{
				m_value.Remove(item);
			}

			// Add throws if an incoming id is still present under a different category.
			foreach(KeyValuePair<int, ItemStack> item in itemStack)
			{
				m_value.Add(item.Key, item.Value);
			}
		}
	}

	public void UpdateData(ItemStack[] itemStackArray, int? category = null)
	{
		Dictionary<int, ItemStack> tmpItem = new Dictionary<int, ItemStack>();

		foreach(ItemStack item in itemStackArray)
		{
			// A repeated item_id in the array makes Add throw.
			tmpItem.Add(item.item_id, item);
		}
		
		UpdateData(tmpItem, category);
	}
}
