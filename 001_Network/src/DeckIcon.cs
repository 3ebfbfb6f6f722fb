/*
 * Shows or hides a row of lock icons for one owned footballer and locks the icons whose deck slots
 * appear in that footballer's starting-member list. SetupIcon first shows and unlocks every icon,
 * then maps each icon index to a deck number: Basic decks use index + 1 and Arena decks use index
 * + 101.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class DeckIcon : MonoBehaviour
{
	
	public enum DeckType
	{
		Basic,
		Arena,
	};

	public DeckType eDeckType;

	public LockRawImage[] eIconList;

	public void Disp(bool _disp)
	{	
		if(eIconList != null){
			foreach (LockBase obj in eIconList)
			{
				obj.gameObject.SetActive(_disp);
			}
		}
	}

	public void Disp(bool _disp,bool _lock)
	{	
		if(eIconList != null){
			foreach (LockBase obj in eIconList)
			{
				obj.gameObject.SetActive(_disp);
				obj.mLocked = _lock;
			}
		}
	}


	public void SetLock(bool _lock,int _id)
	{
		if(eIconList == null) { return; }
		// Ids outside the icon array are ignored rather than throwing.
		if(_id < 0 || _id >= eIconList.Length){ return; }
		eIconList[_id].mLocked = _lock;
	}

	public bool SetupIcon(long _owned_id)
	{	
		if(eIconList == null){ return false; }
		// A footballer that is not in the owned data hides every icon and makes SetupIcon return
		// false.
		if(GameStateManager.mOwnedFootballerData.mValue.ContainsKey(_owned_id)){
			// Every icon is shown and unlocked first, so the loops below only ever set locks and
			// icons without a match stay unlocked.
			Disp(true, false);
			
			List<int> startingMem = TeamManager.CheckStartingMemberPlayer(_owned_id);

			if(startingMem != null){
				
				int length = eIconList.Length;
				switch(eDeckType){
				case DeckType.Basic:
					for(int i=0 ;i < length;i++)
					{
						// Icon index 0 checks deck 1, and index 2 checks deck 3.
						int id = i+1;
						if(startingMem.Contains(id))
						{
							eIconList[i].mLocked = true;
						}
					}
					break;
				case DeckType.Arena:
					for(int i=0 ;i < length;i++)
					{
						// Arena decks are numbered from 101, so index 0 checks 101 and index 4
						// checks 105.
						int id = i+ 101;
						if(startingMem.Contains(id))
						{
							eIconList[i].mLocked = true;
						}
					}
					break;
				}
			}
		}
		else
		{
			Disp(false);
			return false;
		}
		return true;
	}
	
	public int GetIconListCount()
	{
		if(eIconList == null){ return 0;}
		return eIconList.Length;
	}

}
