/*
 * Drives the game through text commands (wait, tap, drag, press, screen, quit) and checks the
 * state line and the printed screen after each player job. Each test builds a fresh Play, whose
 * constructor runs its commands in order. Later Run, StateAfter and Start calls carry on from
 * there on the same save folder. State reads the last "state " line in all output so far, while
 * Run returns only what the given commands printed, so screen checks use Run's result. A restart
 * is quit followed by Start, and EditSave changes prefs.json between the two.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the game, played through the start as a player would.</summary>
public class JobTests
{
    /// <summary>
    /// A new save starts at level 1 with 20000 money, no cups, diamonds or exp, and six empty
    /// seats; after the two-second wait the screen must no longer list LOADING_MASK.
    /// </summary>
    [Fact]
    public void NewGameShowsTheFieldOfLevelOne()
    {
        using Play p = new Play("wait 2");
        Assert.Equal("state view=MainView dialog=None level=1 exp=0 money=20000 cup=0 diamond=0 x2=off slots=-,-,-,-,-,-", p.State);
        string screen = Play.Shows(p.Run("screen"), "IngameManager/LBL_MONEY \"20000\"", "LBL_MONEY_PER_SECOND \"0/sec\"", "LBL_INCREASE_EARNING \"X 1\"", "LBL_FRUIT_PRINCE \"1000\"");
        // Lines counts trimmed lines that match exactly, so six FruitSlot lines mean six seats.
        Assert.Equal(6, Play.Lines(screen, "screen FruitSlot"));
        Assert.DoesNotContain("LOADING_MASK", screen);
    }

    /// <summary>
    /// Each buy costs the shown price of 1000 and fills the first empty seat: 20000 becomes 19000
    /// with a level-1 fruit in seat 0.
    /// </summary>
    [Fact]
    public void BuyingPutsAFruitOnTheFirstEmptySeat()
    {
        using Play p = new Play("wait 2", "tap BUY_FRUIT");
        Assert.EndsWith("money=19000 cup=0 diamond=0 x2=off slots=1,-,-,-,-,-", p.State);
        // Five more buys fill seats 1 to 5, leaving 20000 - 6 × 1000 = 14000.
        p.Run("tap BUY_FRUIT", "tap BUY_FRUIT", "tap BUY_FRUIT", "tap BUY_FRUIT", "tap BUY_FRUIT");
        // A seventh buy with every seat taken must show NO_MORE_SLOT and spend nothing, as the
        // 14000 in the next check shows.
        Assert.Contains("GlobalUI/NO_MORE_SLOT", p.Run("tap BUY_FRUIT", "screen"));
        Assert.EndsWith("money=14000 cup=0 diamond=0 x2=off slots=1,1,1,1,1,1", p.State);
        // The message is gone again two seconds later.
        Assert.DoesNotContain("NO_MORE_SLOT", p.Run("wait 2", "screen"));
        // Trashing seat 0 pays 300 (14300), the debug command takes 14000 (300 left), and 300 is
        // below the 1000 price, so the buy fails and seat 0 stays empty.
        Assert.EndsWith("money=300 cup=0 diamond=0 x2=off slots=-,1,1,1,1,1", p.StateAfter("drag slot 0 trash", "add_coin -14000", "tap BUY_FRUIT"));
    }

    /// <summary>
    /// Two level-1 fruits merge into level 2 in the target seat, add 4 exp and open UnlockView,
    /// which names the new fruit.
    /// </summary>
    [Fact]
    public void MergingTwoFruitsUnlocksTheNextAndSendsTheExpOrb()
    {
        using Play p = new Play("wait 2", "tap BUY_FRUIT", "tap BUY_FRUIT", "drag slot 0 slot 1");
        Assert.Equal("state view=UnlockView dialog=None level=1 exp=4 money=18000 cup=0 diamond=0 x2=off slots=-,2,-,-,-,-", p.State);
        Assert.Contains("FRUIT_MERG_NAME \"Strawberry\"", p.Run("screen"));
        // The exp bar shows 4 of the 50 exp level 1 needs (adding 50 reaches level 2 in the trash
        // job), so it fills to 0.08.
        Play.Shows(p.Run("press UnlockView OnClose", "wait 1.5", "screen"), "TOPBAR/LBL_LEVEL \"1\"", "TOPBAR/EXP_BAR fill=0.08");
        Assert.Contains("view=MainView", p.State);
    }

    /// <summary>
    /// The setup ends with a level-1 fruit in seat 0 and a level-2 fruit in seat 1.
    /// </summary>
    [Fact]
    public void DraggingMovesSwapsOrReturnsTheFruit()
    {
        using Play p = new Play("wait 2", "tap BUY_FRUIT", "tap BUY_FRUIT", "drag slot 0 slot 1", "press UnlockView OnClose", "wait 0.2", "tap BUY_FRUIT");
        Assert.EndsWith("slots=1,2,-,-,-,-", p.State);
        // Dragging onto an empty seat moves the fruit.
        Assert.EndsWith("slots=-,2,1,-,-,-", p.StateAfter("drag slot 0 slot 2"));
        // Dragging onto a fruit of another level swaps the two.
        Assert.EndsWith("slots=-,1,2,-,-,-", p.StateAfter("drag slot 2 slot 1"));
        // Dropping a fruit on its own seat or on nothing leaves it in place, so only the last drag
        // counts: -,1,2 becomes 2,1,-.
        Assert.EndsWith("slots=2,1,-,-,-,-", p.StateAfter("drag slot 1 slot 1", "drag slot 1 nothing", "drag slot 2 slot 0"));
    }

    /// <summary>
    /// A fruit dragged to the blender stays in its seat marked "w", and dragging it to nothing or
    /// tapping empty space does not take it back.
    /// </summary>
    [Fact]
    public void TheBlenderEarnsUntilTheFruitIsTakenBack()
    {
        using Play p = new Play("wait 2", "tap BUY_FRUIT", "drag slot 0 blender", "drag slot 0 nothing", "tap nothing");
        Assert.EndsWith("money=19000 cup=0 diamond=0 x2=off slots=1w,-,-,-,-,-", p.State);
        // One working level-1 fruit earns 5 per second.
        Assert.Contains("LBL_MONEY_PER_SECOND \"5/sec\"", p.Run("screen"));
        // Money grows in payouts of 10, so 2.6 seconds at 5/sec gives 19010, not 19013.
        Assert.Contains("IngameManager/LBL_MONEY \"19010\"", p.Run("wait 2.6", "screen"));
        Assert.Contains("money=19010", p.State);
        // Tapping the working seat takes the fruit back, and the rate and the money stop: 19010
        // stays after 2.5 seconds.
        Assert.Contains("LBL_MONEY_PER_SECOND \"0/sec\"", p.Run("tap slot 0", "wait 2.5", "screen"));
        Assert.EndsWith("money=19010 cup=0 diamond=0 x2=off slots=1,-,-,-,-,-", p.State);
    }

    /// <summary>
    /// add_exp 50 reaches level 2 exactly, whose rewards make 25000; buying at the level-2 price of
    /// 1150 leaves 23850.
    /// </summary>
    [Fact]
    public void TrashSellsTheFruitAtThePlayersLevel()
    {
        using Play p = new Play("wait 2", "add_exp 50", "wait 0.3", "press LevelUpView OnClose", "wait 0.2", "tap BUY_FRUIT");
        Assert.Contains("level=2 exp=0 money=23850", p.State);
        // Trashing at level 2 pays 24180 - 23850 = 330, against 300 at level 1 in the buying job.
        Assert.EndsWith("money=24180 cup=2 diamond=10 x2=off slots=-,-,-,-,-,-", p.StateAfter("drag slot 0 trash"));
    }

    /// <summary>
    /// The 60 exp pass level 1's 50 with 10 left over; the level-up rewards bring money to 25000, 2
    /// cups and 10 diamonds.
    /// </summary>
    [Fact]
    public void LevelUpPaysTheRewardsAndLaysOutMoreSeats()
    {
        using Play p = new Play("wait 2", "add_exp 60", "wait 0.3");
        Assert.Equal("state view=LevelUpView dialog=None level=2 exp=10 money=25000 cup=2 diamond=10 x2=off slots=-,-,-,-,-,-", p.State);
        Play.Shows(p.Run("screen"), "REWARD_0/LBL_REWARD_NAME \"Diamonds\"", "REWARD_0/LBL_REWARD_NUMBER \"+10\"");
        // The fruit price rises from 1000 to 1150 at level 2.
        Assert.Contains("LBL_FRUIT_PRINCE \"1150\"", p.Run("press LevelUpView OnClose", "wait 0.2", "screen"));
        Assert.Contains("view=MainView", p.State);
        // The 10 left over plus 110 make the 120 that level 2 needs, so level 3 starts at 0 exp
        // and lays out a seventh seat.
        Assert.Equal(7, Play.Lines(p.Run("add_exp 110", "wait 0.3", "screen"), "screen FruitSlot"));
        Assert.Contains("level=3 exp=0", p.State);
    }

    [Fact]
    public void SpeedX2DoublesEarningsForTwoAndAHalfMinutes()
    {
        using Play p = new Play("wait 2", "tap BUY_SPEED_X2", "tap BUY_FRUIT", "drag slot 0 blender");
        Assert.Contains("x2=on", p.State);
        // The timer shows the time left in the two-and-a-half-minute boost, so it must read 02:xx
        // right after buying.
        Assert.Matches("LBL_X2_TIME \"02:[0-2][0-9]\"", p.Run("screen"));
        DateTime started = Play.Save.x2StartTime;
        // Tapping BUY_SPEED_X2 again while the boost runs must not restart it; the next check
        // compares x2StartTime with the value read before.
        Assert.Contains("money=19030", p.StateAfter("wait 3.3", "tap BUY_SPEED_X2"));
        Assert.Equal(started, Play.Save.x2StartTime);
        // The boost survives a quit and restart.
        p.Run("quit");
        p.Start("wait 2");
        Assert.Contains("x2=on", p.State);
        p.Run("quit");
        // Starting the boost 145 seconds ago leaves 5 of its 150 seconds: it is still on after the
        // 2-second start (147) and off 3.5 seconds later (150.5).
        p.EditSave(save => save["x2StartTime"] = DateTime.Now.AddSeconds(-145));
        p.Start("wait 2");
        Assert.Contains("x2=on", p.State);
        Assert.Contains("x2=off", p.StateAfter("wait 3.5"));
    }

    [Fact]
    public void TheShopSellsFruitAndItems()
    {
        using Play p = new Play("wait 2", "tap BUY_FRUIT", "tap BUY_FRUIT", "tap BUY_FRUIT", "tap BUY_FRUIT", "drag slot 0 slot 1",
            "press UnlockView OnClose", "wait 0.2", "drag slot 2 slot 3", "drag slot 1 slot 3", "press UnlockView OnClose", "wait 0.2",
            "add_gem 10", "add_cup 5", "tap OPEN_STORE");
        // Four buys cost 4000 (16000 left); the merges give level 2 in seats 1 and 3 and then
        // level 3 in seat 3, for 4 + 4 + 8 = 16 exp.
        Assert.EndsWith("money=16000 cup=5 diamond=10 x2=off slots=-,-,-,3,-,-", p.State);
        string screen = Play.Shows(p.Run("screen"), "LBL_GOLD_PRICE \"1000\"", "LBL_DIAMOND_PRICE \"5\"");
        // Nine shop fruit rows carry that exact name label.
        Assert.Equal(9, Play.Lines(screen, "screen ViewManager/ShopView/FRUIT_GROUP/fruitListParent/ShopFruitItem/LBL_FRUIT_NAME \"??????\""));
        // Row #2 costs 5 diamonds (10 to 5) and puts a level-3 fruit in the first empty seat 0;
        // row #0 costs 1000 gold (16000 to 15000) and puts a level-1 fruit in seat 1.
        Assert.EndsWith("money=15000 cup=5 diamond=5 x2=off slots=3,1,-,3,-,-", p.StateAfter("press ShopFruitItem#2 OnDiamondBuy", "press ShopFruitItem#0 OnGoldBuy"));
        screen = Play.Shows(p.Run("press ShopView OnOtherTab", "screen"), "ShopOtherItem/LBL_BUY_ON_PRICE \"3\"");
        // Four items on the other tab show a locked buy button.
        Assert.Equal(4, Play.Lines(screen, "screen ViewManager/ShopView/ORTHER_GROUP/otherListParent/ShopOtherItem/BTN_BUY_LOCKED"));
        // Buying other item #1 costs 3 cups (5 to 2) and marks the level-1 discount item as owned.
        Assert.Contains("ShopOtherItem/BTN_OWNED", p.Run("press ShopOtherItem#1 OnBuy", "screen"));
        Assert.Equal(ITEM_STATUS.OWNED, DataManager.I.CheckItemStatus(ConfigManager.fruitFieldConfig.GetItemData(ITEM_TYPE.DISCOUNT, 1)));
        Assert.Contains("view=MainView dialog=None level=1 exp=16 money=15000 cup=2 diamond=5", p.StateAfter("press ShopView OnClose", "wait 0.2"));
    }

    /// <summary>
    /// Money is 35000 after the added coins, and the exchange count starts at 1, so ChangeNum 2
    /// makes 3 cups at 10000 coins each.
    /// </summary>
    [Fact]
    public void CoinsAreExchangedForCups()
    {
        using Play p = new Play("wait 2", "add_coin 15000", "press TopBarHandle OnAddCup", "wait 0.2", "press CurrencyExchangeView ChangeNum 2");
        Assert.Contains("EXCHANGE_COST \"30000\"", p.Run("screen"));
        // The count is clamped at 1: 3 - 5 does not go below it.
        Assert.Contains("EXCHANGE_NUM \"1\"", p.Run("press CurrencyExchangeView ChangeNum -5", "screen"));
        // OnMax picks the most cups the money buys: 35000 / 10000 gives 3.
        Assert.Contains("EXCHANGE_NUM \"3\"", p.Run("press CurrencyExchangeView OnMax", "screen"));
        p.Run("press CurrencyExchangeView ChangeNum 1");
        // Four cups would cost 40000, above the 35000 held, so the exchange button is disabled.
        Assert.False(Scenes.Get<Button>(UnityEngine.Object.FindObjectOfType<CurrencyExchangeView>(), "BTN_EXCHANGE").interactable);
        Assert.Contains("EXCHANGE_NUM \"1\"", p.Run("press CurrencyExchangeView OnMin", "screen"));
        // From 1, ChangeNum 1 makes 2 cups for 20000, leaving 15000 money and 2 cups.
        Assert.Contains("view=MainView dialog=None level=1 exp=0 money=15000 cup=2 diamond=0", p.StateAfter("press CurrencyExchangeView ChangeNum 1", "press CurrencyExchangeView OnExchange", "wait 0.2"));
    }

    [Fact]
    public void TheDiamondShopListsThePacks()
    {
        using Play p = new Play("wait 2", "press TopBarHandle OnAddDiamond", "wait 0.2");
        // Four packs are listed, two with a sale badge, and buying pack #1 logs its name.
        string screen = Play.Shows(p.Run("screen"), "IAPPackItem/LBL_PRICE \"$4.99\"", "IAPPackItem/LBL_DIAMOND \"550\"", "IAPPackItem/LBL_SALE \"+10% OFF\"");
        Assert.Equal(4, Play.Lines(screen, "screen ViewManager/IAPView/IAP_PACK_PARENT/IAPPackItem"));
        Assert.Equal(2, Play.Lines(screen, "screen ViewManager/IAPView/IAP_PACK_PARENT/IAPPackItem/OBJ_SALE"));
        Assert.Contains("log: Pouch of Diamonds", p.Run("press IAPPackItem#1 BTN_BUY"));
        Assert.Contains("view=MainView", p.StateAfter("press IAPView OnClose", "wait 0.2"));
    }

    [Fact]
    public void TheCareerViewOpensAndCloses()
    {
        using Play p = new Play("wait 2", "press TopBarHandle OnCareer", "wait 0.2");
        Assert.Contains("view=CareerView", p.State);
        Assert.Contains("view=MainView", p.StateAfter("press CareerView OnClose", "wait 0.2"));
    }

    [Fact]
    public void OfflineEarningsArePaidOnClose()
    {
        using Play p = Play.AwayWithWorkingFruit();
        Assert.Contains("dialog=OfflineEarningsDialog", p.State);
        Assert.Contains("OfflineEarningsDialog/LBL_MONEY \"+5000\"", p.Run("screen"));
        int money = Play.Save.money;
        p.Run("press OfflineEarningsDialog OnClose");
        // Closing the dialog pays the 5000 into the save.
        Assert.Equal(money + 5000, Play.Save.money);
        Assert.Contains("dialog=None", p.State);
        p.Run("quit");
        p.EditSave(save => save["lastLogout"] = DateTime.Now.AddHours(-1));
        p.Start("wait 2.5");
        money = Play.Save.money;
        // A second hour away shows the dialog again; OnGetX2 closes it, and the saved money is
        // expected to stay the same.
        p.Run("press OfflineEarningsDialog OnGetX2");
        Assert.Equal(money, Play.Save.money);
        Assert.Contains("dialog=None", p.State);
    }

    [Fact]
    public void TheGameComesBackAsItWasLeft()
    {
        using Play p = new Play("wait 2", "tap BUY_FRUIT", "tap BUY_FRUIT", "drag slot 0 slot 1", "press UnlockView OnClose", "wait 0.2",
            "tap BUY_FRUIT", "drag slot 1 blender", "tap BUY_SPEED_X2", "add_cup 3", "add_gem 2", "quit");
        string left = p.State;
        int money = Play.Save.money;
        p.Start("wait 2.5");
        // Offline earnings add money and may open a dialog on the restart, so those two fields are
        // removed before the state lines are compared.
        Assert.Equal(Regex.Replace(left, " (dialog|money)=\\S+", ""), Regex.Replace(p.State, " (dialog|money)=\\S+", ""));
        // The working fruit's offline pay for the short time away is expected to be at most 50.
        Assert.InRange(Play.Save.money, money, money + 50);
        // Losing focus saves the game: the added diamond (2 + 1 = 3) is there after a start
        // without quitting.
        p.Run("add_gem 1", "focus off");
        p.Start("wait 2");
        Assert.Contains("diamond=3", p.State);
    }

    [Fact]
    public void DebugCommandsChangeTheSave()
    {
        using Play p = new Play("wait 2", "add_coin 1230000", "add_cup 3", "add_gem 2", "add_exp 40", "wait 0.6");
        // 20000 + 1230000 = 1250000, and 40 of level 1's 50 exp fill the bar to 0.80.
        Assert.Equal("state view=MainView dialog=None level=1 exp=40 money=1250000 cup=3 diamond=2 x2=off slots=-,-,-,-,-,-", p.State);
        Play.Shows(p.Run("screen"), "IngameManager/LBL_MONEY \"1.25M\"", "TOPBAR/LBL_CUP \"3\"", "TOPBAR/LBL_DIAMOND \"2\"", "TOPBAR/EXP_BAR fill=0.80");
        // Each malformed or unknown command prints one "error: " line and changes nothing.
        string refused = p.Run("add_coin lots", "grow_fruit 3", "add_cup");
        Assert.Equal(3, refused.Split('\n').Count(l => l.StartsWith("error: ")));
        Assert.Contains("money=1250000 cup=3", p.State);
        // reset_game brings back the new-game state even after a purchase.
        Assert.Equal("state view=MainView dialog=None level=1 exp=0 money=20000 cup=0 diamond=0 x2=off slots=-,-,-,-,-,-", p.StateAfter("tap BUY_FRUIT", "reset_game", "wait 2"));
        Assert.Contains("IngameManager/LBL_MONEY \"20000\"", p.Run("screen"));
    }

    [Fact]
    public void AnalyticsLogStartResumeAndEvents()
    {
        using Play p = new Play("wait 2");
        // The first start logs Init and then ActivateApp.
        Assert.Contains("log: FB.Init\nlog: FB.ActivateApp\n", p.Output);
        // Regaining focus logs ActivateApp once more but no second Init.
        string resumed = p.Run("focus off", "focus on");
        Assert.Equal(1, Play.Lines(resumed, "log: FB.ActivateApp"));
        Assert.DoesNotContain("FB.Init", resumed);
        TrackingManager.I.TrackEvent("merge", "fruit", "2");
        TrackingManager.I.TrackEvent("open_shop");
        // TrackEvent logs the event name, then the parameter as name=value when one is given.
        Assert.EndsWith("log: FB.LogAppEvent merge fruit=2\nlog: FB.LogAppEvent open_shop\n", p.Output);
    }

    [Fact]
    public void DialogsStackAndOnlyTheTopOneHides()
    {
        using Play p = Play.AwayWithWorkingFruit();
        // After the hour away, the offline earnings dialog is on top.
        BaseDialog offline = DialogManager.CurrentDialog();
        DialogManager.Show(DialogIndex.MessageDialog, new MessageDialogParams { msg = "Saved!" });
        Assert.Contains("DialogManager/MessageDialog/msg \"Saved!\"", p.Run("screen"));
        Assert.Contains("dialog=MessageDialog", p.State);
        // Hiding a dialog that is not on top logs three error lines and leaves the top dialog
        // showing.
        DialogManager.Hide(offline);
        Assert.EndsWith("error: [DialogManager] Hide wrong dialog!!!\nerror: Current dialog: MessageDialog\nerror: Hide dialog: OfflineEarningsDialog\n", p.Output);
        Assert.Contains("dialog=MessageDialog", p.StateAfter("wait 0.1"));
        bool ran = false;
        // HideAndRun runs the callback before returning, and the offline dialog below shows again.
        DialogManager.HideAndRun(DialogManager.CurrentDialog(), () => ran = true);
        Assert.True(ran);
        Assert.Contains("dialog=OfflineEarningsDialog", p.StateAfter("wait 0.1"));
        // Hide with no argument closes the top dialog, here the offline one, so the exit dialog
        // opens on an empty stack.
        DialogManager.Hide();
        DialogManager.Show(DialogIndex.ExitGameDialog);
        ((ExitGameDialog)DialogManager.CurrentDialog()).OnCancel();
        Assert.Contains("dialog=None", p.StateAfter("wait 0.1"));
        DialogManager.Show(DialogIndex.ExitGameDialog);
        ((ExitGameDialog)DialogManager.CurrentDialog()).OnOK();
        // OK on the exit dialog quits the engine.
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void ViewsKeepABackStackAndAQueue()
    {
        using Play p = new Play("wait 2");
        ViewManager.SwitchView(ViewIndex.ShopView);
        // Switching to the shop replaces MainView on screen.
        Assert.Equal(1, Play.Lines(p.Run("wait 0.3", "screen"), "screen ViewManager/ShopView"));
        Assert.DoesNotContain("screen ViewManager/MainView", p.Run("screen"));
        // SwitchPrevious goes back, and the history then holds MainView alone.
        ViewManager.SwitchPrevious();
        Assert.Contains("view=MainView", p.StateAfter("wait 0.3"));
        Assert.Equal(new[] { ViewIndex.MainView }, ViewManager.historyView);
        ViewManager.BackEmptyWithView(ViewIndex.CareerView);
        p.Run("wait 0.3");
        // The history still holds MainView alone after BackEmptyWithView switches to CareerView.
        Assert.Equal(new[] { ViewIndex.MainView }, ViewManager.historyView);
        bool ran = false;
        ViewManager.needShowView.Enqueue(ViewIndex.IAPView);
        // With IAPView queued, the callback runs only once the switch has finished, so it is still
        // false until the wait.
        ViewManager.SwitchView(() => ran = true);
        Assert.False(ran);
        Assert.Contains("view=IAPView", p.StateAfter("wait 0.3"));
        Assert.True(ran);
        // The switch from CareerView to IAPView adds CareerView after MainView in the history.
        Assert.Equal(new[] { ViewIndex.MainView, ViewIndex.CareerView }, ViewManager.historyView);
    }

    [Fact]
    public void TheVipSeatStaysLocked()
    {
        using Play p = new Play("wait 2", "add_exp 170", "wait 0.3", "press LevelUpView OnClose", "wait 0.2", "add_exp 0", "wait 0.3");
        Assert.EndsWith("view=LevelUpView dialog=None level=3 exp=0 money=32500 cup=5 diamond=25 x2=off slots=-,-,-,-,-,-,-v", p.State);
        // Tapping the VIP seat logs the VIP offer instead of opening it.
        Assert.Contains("log: Show Buy VIP", p.Run("press LevelUpView OnClose", "wait 0.2", "tap slot 6"));
    }

    [Fact]
    public void AGiftLandsAndOpensBeforeItCanBeDragged()
    {
        using Play p = new Play("wait 2");
        // Eleven seconds after the start a level-1 gift lands in the first empty seat.
        Assert.EndsWith("slots=1,-,-,-,-,-", p.StateAfter("wait 11"));
        // An unopened gift cannot be dragged.
        Assert.EndsWith("slots=1,-,-,-,-,-", p.StateAfter("drag slot 0 slot 1"));
        // Tapping opens the gift, and 1.3 seconds later it can be dragged.
        Assert.EndsWith("slots=-,1,-,-,-,-", p.StateAfter("tap slot 0", "wait 1.3", "drag slot 0 slot 1"));
    }
}
