/// <summary>
/// Each member is named as its View class; the view pool spawns a view by this name.
/// </summary>
public enum ViewIndex
{
	MainView,
	EmptyView,
	ShopView,
	UnlockView,
	LevelUpView,
	IAPView,
	CurrencyExchangeView,
	CareerView,
	GoldMemberView,
	DailyQuestView
}

/// <summary>
/// Each member but None is named as its dialog class; the dialog pool spawns a dialog by this name.
/// </summary>
public enum DialogIndex
{
	None,
	OfflineEarningsDialog,
	MessageDialog,
	ExitGameDialog,
	CongratulationDialog
}

public enum ITEM_TYPE
{
	BLENDER,
	DISCOUNT,
	SHOP_UPGRADE
}

public enum ITEM_STATUS
{
	OWNED,
	CAN_BUY,
	LOCKED
}

public enum REWARD_TYPE
{
	GEM,
	COIN,
	CUP,
	FRUIT_SLOT,
	BLENDER_SLOT
}
