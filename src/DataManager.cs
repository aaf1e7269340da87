/*
 * Owns the player's save data. It loads the data from CryptoPrefs as JSON at boot and writes it
 * back in the frame after any mutator sets the dirty flag, and also on focus loss, on quit and on
 * reset. Earnings are derived from the working slots through ConfigManager.fruitFieldConfig, so
 * config loading must finish before these methods run. OnChangeCoin tells listeners after AddMoney
 * and BuyNewItem.
 */
using System;
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;

public class DataManager : SingletonMono<DataManager>
{
    public delegate void OnChangeMoney();

    /// <summary>
    /// Raised by AddMoney and BuyNewItem only; AddCup and AddDiamond do not raise it.
    /// </summary>
    public static event OnChangeMoney OnChangeCoin;

    /// <summary>
    /// Set by the mutators and cleared by Update, so several changes in one frame lead to a single
    /// save.
    /// </summary>
    private bool _dirty;
    public GameSaveData saveData;

    public void SetDirty()
    {
        _dirty = true;
    }

    public IEnumerator DoInitalize()
	{
        LoadSaveGameData();
        yield return null;
    }

    private void Update()
    {
        if (_dirty)
        {
            _dirty = false;
            SaveGameData();
        }
    }

    private void LoadSaveGameData()
	{
        string save_data = CryptoPrefs.GetString("SAVE_GAME_DATA", string.Empty);

        // Anything of 10 characters or fewer, including the empty default for a missing key,
        // counts as no save, and a fresh game is built with InitData.
        if (save_data != null && save_data.Length > 10)
        {
            // With TypeNameHandling.None, type names embedded in the JSON are not used to choose
            // which types to create.
            saveData = JsonConvert.DeserializeObject<GameSaveData>(save_data, new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.None
            });
        }
        else
        {
            saveData = new GameSaveData();
            saveData.InitData();
        }
    }

    private void SaveGameData()
	{
        string save_data = JsonConvert.SerializeObject(saveData);

        // The same length guard applies on write, so output of 10 characters or fewer is never
        // stored.
        if (save_data != null && save_data.Length > 10)
        {
            CryptoPrefs.SetString("SAVE_GAME_DATA", save_data);
            CryptoPrefs.Save();
        }
    }

    /// <summary>
    /// Adds earning / earning_time for each working slot, with each term truncated to an int on its
    /// own: earning 10 over 3 seconds adds 3. Every working slot's fruit_lv must exist in
    /// fruitList.
    /// </summary>
    public int GetMoneyPerSecond()
    {
        int final = 0;
        int num = saveData.slotList.Count;
        for (int i = 0; i < num; i++)
        {
            if (saveData.slotList[i].isWorking)
            {
                FruitData f = ConfigManager.fruitFieldConfig.GetFruitData(saveData.slotList[i].fruit_lv);
                final += (int)(f.earning / f.earning_time);
            }
        }

        return final;
    }

    /// <summary>
    /// For each working slot, counts the earning cycles that fit in the time since lastLogout and
    /// multiplies them by earning. With 100 s offline, earning_time 30 and earning 5, a slot gives
    /// 3 cycles, so 15. The level's max_offline_money is returned as soon as the running total goes
    /// past it.
    /// </summary>
    public int GetOflineMoney()
    {
        int limit_offline_money = ConfigManager.fruitFieldConfig.GetLevelData(saveData.level).max_offline_money;
        TimeSpan ts = DateTime.Now - saveData.lastLogout;
        double offline_time = ts.TotalSeconds;

        int real_money = 0;

        int num = saveData.slotList.Count;
        for (int i = 0; i < num; i++)
        {
            if (saveData.slotList[i].isWorking)
            {
                FruitData f = ConfigManager.fruitFieldConfig.GetFruitData(saveData.slotList[i].fruit_lv);
                int rate_worker = (int)(offline_time / f.earning_time);
                real_money = real_money + (rate_worker * f.earning);

                if (real_money > limit_offline_money)
                {
                    return limit_offline_money;
                }
            }
        }

        return real_money;
    }

    public void AddExp(int exp)
    {
        saveData.exp = saveData.exp + exp;
        _dirty = true;
    }

    /// <summary>
    /// Replaces exp with the leftover the caller passes in, rather than adding to it, and moves up
    /// exactly one level.
    /// </summary>
    public void LevelUp(int exp)
    {
        saveData.exp = exp;
        saveData.level++;

        _dirty = true;
    }

    /// <summary>
    /// Grows slotList to levelData.slot, giving new slots consecutive positionIndex values. After
    /// growth only the last slot carries need_open_vip_slot. For example, 4 slots and a level with
    /// 6 adds indices 4 and 5, and only slot 5 may need VIP. With no growth, VIP flags are cleared
    /// only when the level does not require one.
    /// </summary>
    public void AddSlot(LevelData levelData)
    {
        int num_slot = saveData.slotList.Count;

        if (num_slot < levelData.slot)
        {
            int add_slot_num = levelData.slot - num_slot;
            for (int i = 0; i < add_slot_num; i++)
            {
                SlotData s = new SlotData();
                s.positionIndex = num_slot + i;
                saveData.slotList.Add(s);
            }

            num_slot = saveData.slotList.Count;
            for (int i = 0; i < num_slot; i++)
            {
                if (i == num_slot - 1)
                {
                    saveData.slotList[i].needVip = levelData.need_open_vip_slot;
                    
                }
                else
                {
                    saveData.slotList[i].needVip = false;
                }
            }
        }
        else
        {
            if (!levelData.need_open_vip_slot)
            {
                for (int i = 0; i < num_slot; i++)
                {
                    saveData.slotList[i].needVip = false;
                }
            }
        }
        _dirty = true;
    }

    public void AddMoney(int money)
    {
        saveData.money = saveData.money + money;
        _dirty = true;

        if (OnChangeCoin != null)
        {
            OnChangeCoin();
        }
    }

    public void AddCup(int cup)
	{
        saveData.cup = saveData.cup + cup;
        _dirty = true;
    }

    public void AddDiamond(int diamon)
    {
        saveData.diamond = saveData.diamond + diamon;
        _dirty = true;
    }

    /// <summary>
    /// Raises unlockFruit only when fruitId is higher, and returns true just in that case.
    /// </summary>
    public bool CheckUnlockFruit(int fruitId)
    {
        if (fruitId > saveData.unlockFruit)
        {
            saveData.unlockFruit = fruitId;
            _dirty = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Applies the same test as CheckUnlockFruit, fruitId above unlockFruit, without changing
    /// anything.
    /// </summary>
    public bool IsUnlockFruit(int fruitId)
    {
        if (fruitId > saveData.unlockFruit)
        {
            return true;
        }

        return false;
    }

    public void ActiveSpeedX2()
    {
        saveData.x2StartTime = DateTime.Now;
        _dirty = true;
    }

    /// <summary>
    /// A fruit_lv of 0 or more counts as an occupied slot, so this is true when any VIP slot holds
    /// a fruit.
    /// </summary>
    public bool UsedVipSlotBefore()
    {
        int length = saveData.slotList.Count;

        for (int i = 0; i < length; i++)
        {
            if (saveData.slotList[i].needVip && saveData.slotList[i].fruit_lv >= 0)
            {
                return true;
            }
        }

        return false;
    }

    public bool CanCheckVipUser()
    {
        return true;
    }

    public bool CheckVipUser()
    {
        return false;
    }

    /// <summary>
    /// The cup price is subtracted without checking the balance, so callers must check it first.
    /// Only the first boughtItem entry of the same type is raised to the item's level; if none
    /// matches, only cup changes.
    /// </summary>
    public void BuyNewItem(ItemData data)
	{
        saveData.cup -= data.item_price;

        // Unlock this item
        int length = saveData.boughtItem.Count;
        for (int i = 0; i < length; i++)
        {
            if (saveData.boughtItem[i].item_type == data.item_type)
            {
                saveData.boughtItem[i].item_lv = data.item_lv;
                break;
            }
        }

        if (OnChangeCoin != null)
        {
            OnChangeCoin();
        }

        _dirty = true;
    }

    public BoughtItem GetBoughtItem(ITEM_TYPE item_type)
	{
        int length = saveData.boughtItem.Count;
        for (int i = 0; i < length; i++)
        {
            if (saveData.boughtItem[i].item_type == item_type)
            {
                return saveData.boughtItem[i];
            }
        }

        return null;
    }

    /// <summary>
    /// If the owned level of this type is 2, item levels 1–2 are OWNED, level 3 is CAN_BUY and
    /// level 4 or higher is LOCKED; a type with no entry is LOCKED.
    /// </summary>
    public ITEM_STATUS CheckItemStatus(ItemData data)
	{
        int length = saveData.boughtItem.Count;
        for (int i = 0; i < length; i++)
        {
            if (saveData.boughtItem[i].item_type == data.item_type)
            {
                if (data.item_lv <= saveData.boughtItem[i].item_lv)
                {
                    return ITEM_STATUS.OWNED;
                }

                if (data.item_lv == saveData.boughtItem[i].item_lv + 1)
                {
                    return ITEM_STATUS.CAN_BUY;
                }

                return ITEM_STATUS.LOCKED;
            }
        }

        return ITEM_STATUS.LOCKED;
    }

    /// <summary>
    /// Saves straight away instead of through the dirty flag. The null check covers focus events
    /// that arrive before DoInitalize has loaded data.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            if (saveData == null) return;
            
            // This timestamp is what GetOflineMoney measures from on the next launch.
            saveData.lastLogout = DateTime.Now;

            SaveGameData();
        }
    }

    private void OnApplicationQuit()
    {
        saveData.lastLogout = DateTime.Now;

        SaveGameData();
    }

    public void ResetData()
    {
        // The fresh data is written at once, so the old save is replaced even if the app quits
        // before the next Update.
        saveData = new GameSaveData();
        saveData.InitData();

        SaveGameData();
    }
}
