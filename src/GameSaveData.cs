/*
 * Defines the persisted game state as a property-wrapped save record holding currencies, progress,
 * slots, bought items and timestamps, plus the serializable slot and item records it contains. The
 * constructor only allocates empty lists. InitData fills in a new game's defaults by appending
 * slots and items rather than replacing them, so it should run once on a fresh instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UniRx;


[Serializable]
public class BoughtItem
{
	public ITEM_TYPE item_type;
	public int item_lv;

	public ItemData GetConfigData()
	{
		return ConfigManager.fruitFieldConfig.GetItemData(item_type, item_lv);
	}
}


public class GameSaveData
{
	private int codeVersion_;
	private int money_;
	private int diamond_;
	private int cup_;
	private int exp_;
	private int level_;
	private int unlockFruit_;
	private List<SlotData> slotList_;
	private List<BoughtItem> boughtItem_;
	/// <summary>
	/// DateTime fields stay at DateTime.MinValue until they are set.
	/// </summary>
	private DateTime vipStartTime_;
	private DateTime x2StartTime_;
	private DateTime lastLogout_;
	private int tutorialStep_;

	/// <summary>
	/// Only codeVersion gets a short JSON name; the other public properties serialize under their
	/// own names.
	/// </summary>
	[JsonProperty(PropertyName = "cv")]
	public int codeVersion
	{
		get { return this.codeVersion_; }
		set { this.codeVersion_ = value; }
	}

	public int money
	{
		get { return this.money_; }
		set { this.money_ = value; }
	}
	public int diamond
	{
		get { return this.diamond_; }
		set { this.diamond_ = value; }
	}
	public int cup
	{
		get { return this.cup_; }
		set { this.cup_ = value; }
	}
	public int exp
	{
		get { return this.exp_; }
		set { this.exp_ = value; }
	}
	public int level
	{
		get { return this.level_; }
		set { this.level_ = value; }
	}
	public int unlockFruit
	{
		get { return this.unlockFruit_; }
		set { this.unlockFruit_ = value; }
	}
	public List<SlotData> slotList
	{
		get { return this.slotList_; }
		set { this.slotList_ = value; }
	}
	public List<BoughtItem> boughtItem
	{
		get { return this.boughtItem_; }
		set { this.boughtItem_ = value; }
	}
	public DateTime vipStartTime
	{
		get { return this.vipStartTime_; }
		set { this.vipStartTime_ = value; }
	}
	public DateTime x2StartTime
	{
		get { return this.x2StartTime_; }
		set { this.x2StartTime_ = value; }
	}
	public DateTime lastLogout
	{
		get { return this.lastLogout_; }
		set { this.lastLogout_ = value; }
	}
	public int tutorialStep
	{
		get { return this.tutorialStep_; }
		set { this.tutorialStep_ = value; }
	}
	public GameSaveData()
	{
		this.slotList_ = new List<SlotData>();
		this.boughtItem_ = new List<BoughtItem>();
	}

	public void InitData()
	{
		tutorialStep_ = 0;
		money_ = 20000;
		diamond_ = 0;
		cup_ = 0;
		exp_ = 0;
		level_ = 1;
		unlockFruit_ = 1;
		// The starting slot count comes from level 1's config, and each slot's positionIndex
		// equals its index, so 3 slots get 0, 1 and 2.
		int startSeatNum = ConfigManager.fruitFieldConfig.GetLevelData(level_).slot;
		for (int i = 0; i < startSeatNum; i++)
		{
			SlotData d = new SlotData();
			d.positionIndex = i;
			slotList_.Add(d);
		}

		// Every new game starts owning level 0 of the blender and discount items.
		BoughtItem item1 = new BoughtItem();
		item1.item_type = ITEM_TYPE.BLENDER;
		item1.item_lv = 0;
		boughtItem_.Add(item1);

		BoughtItem item2 = new BoughtItem();
		item2.item_type = ITEM_TYPE.DISCOUNT;
		item2.item_lv = 0;
		boughtItem_.Add(item2);
	}
}


[Serializable]
public class SlotData
{
	public int fruit_lv;
	/// <summary>
	/// Picks the seat child in the layout prefab, separate from the slot's list index.
	/// </summary>
	public int positionIndex;
	public bool needVip;
	public bool isWorking;

	public SlotData()
	{
		// New slots start with fruit_lv -1 rather than 0, with needVip and isWorking false.
		fruit_lv = -1;
		positionIndex = 0;
		needVip = false;
		isWorking = false;
	}
}
