/*
 * Per-level config row holding exp, slot count, gift fruit and offline money cap.
 */
using System;

[Serializable]
public class ConfigLevelRecord
{
	public int id;
	public int exp;
	public int slot;
	public int gift_fruit_id;
	public int max_offline_money;
}

public class ConfigLevel : BNDataTable<ConfigLevelRecord>
{

}
