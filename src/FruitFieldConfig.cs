/*
 * Data types for the game's single config asset: fruit levels, player levels, shop items, IAP
 * packs and rewards. FruitFieldConfig keeps them in arrays and looks them up by linear scans. Each
 * scan returns the first match, so duplicate keys shadow later entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FruitData
{
    public string fruit_name;
    public int fruit_lv;
    public string fruit_spr;
    public int merg_exp;
    /// <summary>
    /// DataManager divides elapsed seconds by this value, so it is the length of one earning cycle
    /// in seconds and must be above zero.
    /// </summary>
    public float earning_time;
    public int earning;
    public Color fruit_color;
}

public class FruitFieldConfig : ScriptableObject
{
    public LevelData[] levelList;
    public FruitData[] fruitList;
    public ItemData[] itemList;
    public IAPPackData[] iapPack;

    /// <summary>
    /// Levels start at 1, so level n is at index n - 1. A level beyond the list gives null, so
    /// callers can tell the last level; a level of 0 throws.
    /// </summary>
    public LevelData GetLevelData(int lv)
    {
        if (lv > levelList.Length) return null;
        return levelList[lv - 1];
    }

    /// <summary>
    /// Returns null when no fruit has this level.
    /// </summary>
    public FruitData GetFruitData(int fruitLv)
    {
        int length = fruitList.Length;

        for (int i = 0; i < length; i++)
        {
            if (fruitList[i].fruit_lv == fruitLv)
            {
                return fruitList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Both type and level must match; returns null when nothing does.
    /// </summary>
    public ItemData GetItemData(ITEM_TYPE type, int item_lv)
    {
        int length = itemList.Length;

        for (int i = 0; i < length; i++)
        {
            if (itemList[i].item_type == type && itemList[i].item_lv == item_lv)
            {
                return itemList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns a new list in config order, which is empty when the type has no items.
    /// </summary>
    public List<ItemData> GetItemListByType(ITEM_TYPE type)
    {
        List<ItemData> listData = new List<ItemData>();
        int length = itemList.Length;

        for (int i = 0; i < length; i++)
        {
            if (itemList[i].item_type == type)
            {
                listData.Add(itemList[i]);
            }
        }

        return listData;
    }
}

[Serializable]
public class IAPPackData
{
    public string pack_name;
    public float price;
    public int diamond;
    public string icon;
    public int sale;
}

[Serializable]
public class ItemData
{
    public string item_name;
    public ITEM_TYPE item_type;
    public string item_descript;
    public string item_spr;
    public int item_lv;
    public float item_value;
    public int item_price;
}


[Serializable]
public class LevelData
{
    /// <summary>
    /// The experience needed to leave this level; TopBarHandle divides by it to fill the bar.
    /// </summary>
    public int exp;
    public int slot;
    public int gift_fruit_id;
    /// <summary>
    /// GetOflineMoney never returns more than this amount.
    /// </summary>
    public int max_offline_money;
    public RewardData[] reward;
    public bool gem_check_point;
    /// <summary>
    /// When true, AddSlot marks the last slot as needing VIP.
    /// </summary>
    public bool need_open_vip_slot;
}

[Serializable]
public class RewardData
{
    public REWARD_TYPE reward_type;
    public int number;
    public string icon;
}
