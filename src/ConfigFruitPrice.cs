/*
 * Price rows keyed by fruit id and level. A linear search returns the first row that matches both,
 * or null when no row does.
 */
using System;
using UnityEngine;

[Serializable]
public class ConfigFruitPriceRecord
{
	public int id;
	public int fruit_id;
	public int level;
	public int gold_price;
	public int diamond_price;
	public int cup_price;
	public int sell_price;
}

public class ConfigFruitPrice : BNDataTable<ConfigFruitPriceRecord>
{
	public ConfigFruitPriceRecord GetFruitByLv(int fruitId, int lv)
	{
		int length = records.Count;
		for (int i = 0; i < length; i++)
		{
			if ((records[i].fruit_id == fruitId)&&(records[i].level == lv)) return records[i];
		}
		return null;
	}
}
