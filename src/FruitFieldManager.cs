/*
 * Builds and runs the field of fruit slots. DoInitalize spreads its setup over frames: it counts
 * the saved slots, drops one for a locked VIP slot, and instantiates a layout prefab whose
 * children give the seat positions. It then spawns one slot per saved entry, discards the layout,
 * restarts working slots in the blender and starts a timed gift loop. Drag handlers track the slot
 * under the pointer and toggle merge masks, and level-up adds slots and moves all of them into a
 * larger layout.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class FruitFieldManager : SingletonMono<FruitFieldManager>
{
	[SerializeField] GameObject SEAT_PREFAB;
	public BlenderHandle blenderHandle;

	/// <summary>
	/// Spawned slots in save-data order, so list index i matches slotList[i] and slotIndex.
	/// </summary>
	private List<FruitSlot> fruitSlotList;
	public LayerMask fruitMask;


	/// <summary>
	/// Slot highlighted under the dragged item, or null; at most one slot is highlighted at a time.
	/// </summary>
	private FruitSlot hoverItem;

	[HideInInspector] public bool isActiveX2 = false;

	public IEnumerator DoInitalize()
	{
		fruitSlotList = new List<FruitSlot>();
		yield return null;
		int seatNum = DataManager.I.saveData.slotList.Count;

		LevelData levelData = ConfigManager.fruitFieldConfig.GetLevelData(DataManager.I.saveData.level);
		// Drops the last saved slot only when the level needs a VIP slot, the user can't be
		// checked as VIP and the VIP slot was never used. For example, 5 saved slots then load
		// FRUIT_SEAT_x4 and spawn 4 slots.
		if ((levelData.need_open_vip_slot)&&(!DataManager.I.CanCheckVipUser())&&(!DataManager.I.UsedVipSlotBefore()))
		{
			seatNum -= 1;
		}

		// The layout resource name embeds the seat count, so a FRUIT_SEAT_x{n} prefab must exist
		// for each count that is reached.
		GameObject seatGroup = Instantiate(Resources.Load(string.Format("INGAME/FIELD/FRUIT_SEAT_x{0}", seatNum))) as GameObject;
		seatGroup.transform.SetParent(transform);
		seatGroup.transform.localPosition = Vector3.zero;
		yield return null;

		for (int i = 0; i < seatNum; i++)
		{
			SlotData d = DataManager.I.saveData.slotList[i];
			GameObject go = Instantiate(SEAT_PREFAB);
			// The seat position comes from the layout child at the slot's saved positionIndex, not
			// from i.
			go.transform.position =seatGroup.transform.GetChild(d.positionIndex).position;
			go.transform.localScale =Vector3.one;
			FruitSlot slot = go.GetComponent<FruitSlot>();
			slot.slotIndex = i;
			slot.SettupData(d);
			fruitSlotList.Add(slot);
		}
		yield return null;
		// The layout only supplies positions, so it is destroyed once the slots are placed.
		Destroy(seatGroup);
		yield return null;
		for (int i = 0; i < seatNum; i++)
		{
			if (fruitSlotList[i].slotData.isWorking)
			{
				blenderHandle.AddFruitWork(fruitSlotList[i].slotData);
				fruitSlotList[i].StartWorking();
				// Staggers the restart of working slots by 0.2 seconds each.
				yield return new WaitForSeconds(0.2f);
			}
		}
		yield return null;
		StartAddGiftLoop();
	}

	public void OnMoveDrag(FruitSlot dragItem, Vector2 mousePos)
	{
		CheckDragHover(dragItem, mousePos);
		CheckCanMerg(dragItem);
	}

	public void EndMoveDrag()
	{
		if (hoverItem != null)
		{
			hoverItem.OnEndDragHover();
			hoverItem = null;
		}
		ResetEndDrag();
	}

	private void CheckDragHover(FruitSlot dragItem, Vector2 mousePos)
	{
		// A zero-length ray with no direction acts as a point test at the pointer, limited to
		// fruitMask layers.
		RaycastHit2D r = Physics2D.Raycast(mousePos, Vector2.zero, 0, fruitMask);
		if (r)
		{
			if (r.collider.CompareTag("FRUIT"))
			{
				FruitSlot h = r.collider.GetComponent<FruitSlot>();
				// Only another slot that reports CanDrag can become the hover target; any other
				// hit clears the current highlight.
				if ((h != null)&&(h.slotIndex != dragItem.slotIndex)&&(h.CanDrag()))
				{
					if (hoverItem == null)
					{
						hoverItem = h;
						hoverItem.OnDragHover();
					}
					else if (h.slotIndex != hoverItem.slotIndex)
					{
						hoverItem.OnEndDragHover();
						hoverItem = h;
						hoverItem.OnDragHover();
					}
				}
				else if (hoverItem != null)
				{
					hoverItem.OnEndDragHover();
					hoverItem = null;
				}
			}
			else
			{
				if (hoverItem != null)
				{
					hoverItem.OnEndDragHover();
					hoverItem = null;
				}
			}
		}
		else
		{
			if (hoverItem != null)
			{
				hoverItem.OnEndDragHover();
				hoverItem = null;
			}
		}
	}

	private void CheckCanMerg(FruitSlot dragItem)
	{
		int length = fruitSlotList.Count;
		for (int i = 0; i < length; i++)
		{
			if (fruitSlotList[i].slotIndex != dragItem.slotIndex)
			{
				// Every slot except the dragged one gets its mask call with the dragged fruit
				// level.
				fruitSlotList[i].ShowCanMergMask(true, dragItem.slotData.fruit_lv);
			}
		}
	}

	private void ResetEndDrag()
	{
		int length = fruitSlotList.Count;
		for (int i = 0; i < length; i++)
		{
			// Passes false with level 0 to clear every mask.
			fruitSlotList[i].ShowCanMergMask(false, 0);
		}
	}

	
	

	public void OnLevelUp(LevelData levelData)
	{
		// Grows only when the level grants more slots than exist. For example, 4 existing and 6
		// saved slots give delta 2, spawning slots for indices 4 and 5.
		if (levelData.slot > fruitSlotList.Count)
		{
			DataManager.I.AddSlot(levelData);
			int newSeatNum = DataManager.I.saveData.slotList.Count;
			int lastSeatNum = fruitSlotList.Count;
			int delta = newSeatNum - lastSeatNum;
			GameObject seatGroup = Instantiate(Resources.Load(string.Format("INGAME/FIELD/FRUIT_SEAT_x{0}", newSeatNum))) as GameObject;
		

			seatGroup.transform.SetParent(this.transform);
			seatGroup.transform.localPosition = Vector3.zero;

			for (int i = 0; i < delta; i++)
			{
				int dataIndex = lastSeatNum + i;
				SlotData d = DataManager.I.saveData.slotList[dataIndex];
				GameObject go = Instantiate(SEAT_PREFAB);
				FruitSlot slot = go.GetComponent<FruitSlot>();
				slot.slotIndex = dataIndex;
				slot.SettupData(d);
				fruitSlotList.Add(slot);
			}

			// Every slot, old or new, is moved to its seat in the new layout.
			for (int i = 0; i < newSeatNum; i++)
			{
				fruitSlotList[i].ReloadLevelUp(seatGroup.transform.GetChild(fruitSlotList[i].slotData.positionIndex).position);
			}

			Destroy(seatGroup);
		}
	}

	/// <summary>
	/// Fills the first empty slot in list order; false means no slot is empty.
	/// </summary>
	public bool BuyNewFruit(int fruit_lv)
	{
		int length = fruitSlotList.Count;
		for (int i = 0; i < length; i++)
		{
			if (fruitSlotList[i].IsEmptySlot())
			{
				fruitSlotList[i].BuyFruit(fruit_lv);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Works like buying, but does nothing when no slot is empty.
	/// </summary>
	public void AddNewGift()
	{
		int length = fruitSlotList.Count;
		for (int i = 0; i < length; i++)
		{
			if (fruitSlotList[i].IsEmptySlot())
			{
				fruitSlotList[i].AddGift();
				break;
			}
		}
	}

	public void StartAddGiftLoop()
	{
		// The first gift comes after 10 seconds, then one every 20 seconds while the coroutine
		// runs.
		StartCoroutine("CheckAddGift");
	}

	IEnumerator CheckAddGift()
	{
		yield return new WaitForSeconds(10f);
		AddNewGift();

		while(true)
		{
			yield return new WaitForSeconds(20f);
			AddNewGift();
		}
	}


	public void ActiveSpeedX2()
	{
		// Keeps this flag in step with the blender's animation speed.
		isActiveX2 = true;
		blenderHandle.AcitveX2(true);
	}

	public void StopSpeedX2()
	{
		isActiveX2 = false;
		blenderHandle.AcitveX2(false);
	}
	
}
