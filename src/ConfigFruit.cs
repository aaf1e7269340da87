/*
 * Holds one fruit config row, and a table type over those rows with no extra lookups.
 */
using System;
using UnityEngine;

[Serializable]
public class ConfigFruitRecord
{
	public int id;
	public string fruit_name;
	public string fruit_spr;
	public int merg_exp;
	public float earning_time;
	public int earning;
}

public class ConfigFruit : BNDataTable<ConfigFruitRecord>
{

}
