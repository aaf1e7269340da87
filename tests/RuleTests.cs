/*
 * Checks DataManager and FruitFieldManager rules by setting fields on the live save or config and
 * calling their methods directly, after Play has started the game. Some checks then run commands
 * or restart to see the effect.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>The rules the jobs rest on, each run in a started game.</summary>
public class RuleTests
{
    [Fact]
    public void OfflineMoneyCountsWholeCyclesUpToTheLevelsCap()
    {
        using Play p = new Play("wait 2");
        GameSaveData save = Play.Save;
        // Seats 0 and 1 are working at levels 1 and 2; the level-3 fruit in seat 2 is not working,
        // and the expected sum has no term for it.
        save.slotList[0].fruit_lv = 1;
        save.slotList[0].isWorking = true;
        save.slotList[1].fruit_lv = 2;
        save.slotList[1].isWorking = true;
        save.slotList[2].fruit_lv = 3;
        save.lastLogout = DateTime.Now.AddSeconds(-25.5);
        // Only whole cycles count in 25.5 seconds, giving 12 × 10 + 10 × 25 = 370.
        Assert.Equal(12 * 10 + 10 * 25, DataManager.I.GetOflineMoney());
        save.lastLogout = DateTime.Now.AddHours(-1);
        // An hour away is capped by level: 5000 at level 1 and 8000 at level 2.
        Assert.Equal(5000, DataManager.I.GetOflineMoney());
        save.level = 2;
        Assert.Equal(8000, DataManager.I.GetOflineMoney());
    }

    [Fact]
    public void AddedSeatsAreNumberedOnAndOnlyTheLastNewOneNeedsVip()
    {
        using Play p = new Play("wait 2");
        // Growing six seats to eight numbers them 0 to 7, and only the last new seat, index 7,
        // needs VIP.
        DataManager.I.AddSlot(new LevelData { slot = 8, need_open_vip_slot = true });
        Assert.Equal(Enumerable.Range(0, 8), Play.Save.slotList.Select(s => s.positionIndex));
        Assert.Equal(new[] { 7 }, Play.Save.slotList.Select((s, i) => s.needVip ? i : -1).Where(i => i >= 0));
        // The same seat count again adds nothing, and seat 7 keeps its VIP mark.
        DataManager.I.AddSlot(new LevelData { slot = 8, need_open_vip_slot = true });
        Assert.True(Play.Save.slotList[7].needVip);
        // A level without the VIP flag clears it on every seat, and the count stays 8.
        DataManager.I.AddSlot(new LevelData { slot = 8, need_open_vip_slot = false });
        Assert.DoesNotContain(Play.Save.slotList, s => s.needVip);
        Assert.Equal(8, Play.Save.slotList.Count);
    }

    [Fact]
    public void ItemsAreOwnedBuyableNextOrLocked()
    {
        using Play p = new Play("wait 2");
        FruitFieldConfig config = ConfigManager.fruitFieldConfig;
        // After blender level 1 is bought, level 2 is next to buy and level 3 stays locked;
        // discount level 1 is buyable with none owned.
        DataManager.I.BuyNewItem(config.GetItemData(ITEM_TYPE.BLENDER, 1));
        Assert.Equal(ITEM_STATUS.OWNED, DataManager.I.CheckItemStatus(config.GetItemData(ITEM_TYPE.BLENDER, 1)));
        Assert.Equal(ITEM_STATUS.CAN_BUY, DataManager.I.CheckItemStatus(config.GetItemData(ITEM_TYPE.BLENDER, 2)));
        Assert.Equal(ITEM_STATUS.LOCKED, DataManager.I.CheckItemStatus(config.GetItemData(ITEM_TYPE.BLENDER, 3)));
        Assert.Equal(ITEM_STATUS.CAN_BUY, DataManager.I.CheckItemStatus(config.GetItemData(ITEM_TYPE.DISCOUNT, 1)));
        // An item built here instead of read from the config reports LOCKED.
        Assert.Equal(ITEM_STATUS.LOCKED, DataManager.I.CheckItemStatus(new ItemData { item_type = ITEM_TYPE.SHOP_UPGRADE, item_lv = 1 }));
    }

    [Fact]
    public void ExpPilesUpAtTheLastLevel()
    {
        using Play p = new Play("wait 2");
        // Level 10 is the last, so the exp only piles up, with no level-up view and no exception.
        Play.Save.level = 10;
        string run = p.Run("add_exp 99999", "wait 0.3");
        Assert.Contains("view=MainView dialog=None level=10 exp=99999 money=20000 cup=0 diamond=0", p.State);
        Assert.DoesNotContain("exception:", run);
    }

    [Fact]
    public void AFullFieldTakesNoFruitAndSkipsTheGift()
    {
        using Play p = new Play("wait 2", "add_exp 170", "wait 0.3", "press LevelUpView OnClose", "wait 0.2", "add_exp 0", "wait 0.3");
        // Six seats take fruit, but the seventh is the VIP seat, so the seventh buy returns false.
        for (int i = 0; i < 6; i++) Assert.True(FruitFieldManager.I.BuyNewFruit(1));
        Assert.False(FruitFieldManager.I.BuyNewFruit(1));
        // With no seat free the gift is skipped without an exception, and the field is unchanged.
        FruitFieldManager.I.AddNewGift();
        Assert.DoesNotContain("exception:", p.Run("wait 0.2"));
        Assert.EndsWith("slots=1,1,1,1,1,1,-v", p.State);
    }

    [Fact]
    public void TheSalePriceIsRoundedDown()
    {
        using Play p = new Play("wait 2", "add_cup 3", "add_exp 50", "wait 0.3", "press LevelUpView OnClose", "wait 0.2", "tap OPEN_STORE",
            "press ShopView OnOtherTab", "press ShopOtherItem#1 OnBuy", "press ShopView OnClose", "wait 0.2", "quit");
        // The level-2 price 1150 with the bought 5% discount is 1092.5, shown rounded down as
        // 1092.
        Play.Shows(p.Start("wait 2", "screen"), "LBL_FRUIT_PRINCE \"1092\"");
        Play.Shows(p.Run("tap BUY_FRUIT", "tap OPEN_STORE", "screen"), "ShopFruitItem/LBL_GOLD_PRICE \"1092\"", "ShopFruitItem/LBL_SALE \"5%\"");
        // The level-up money of 25000 less 1092 leaves 23908.
        Assert.Contains("money=23908", p.State);
    }

    [Fact]
    public void TheSaveKeepsItsCodeVersionThroughARestart()
    {
        using Play p = new Play("wait 2");
        Play.Save.codeVersion = 7;
        p.Run("quit");
        // The code version is written into the save JSON under "cv", which prefs.json stores
        // escaped inside a string value.
        Assert.Contains("\\\"cv\\\":7,", p.Prefs);
        p.Start("wait 2");
        Assert.Equal(7, Play.Save.codeVersion);
    }
}
