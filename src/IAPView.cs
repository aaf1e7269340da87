/*
 * Shows the in-app purchase store. Every Setup refreshes the top bar, and the first Setup builds
 * one IAPPackItem per configured pack under IAP_PACK_PARENT, with its sprite taken from the atlas
 * by the pack's icon name. While the view is shown, coin changes update the top bar's coin
 * display.
 */
using UnityEngine;
using UnityEngine.U2D;

public class IAPView : View
{
    [SerializeField]
    private UITopBar uiTopBar;
    [SerializeField]
    private GameObject IAP_PACK_PREFAB;
    [SerializeField]
    private Transform IAP_PACK_PARENT;
    [SerializeField]
    private SpriteAtlas PURCHASE_PACK;

    /// <summary>
    /// Keeps the pack entries from being built again when this instance is set up a second time.
    /// </summary>
    private bool isInit = false;

    public override void Setup(ViewParams viewParams)
    {
        uiTopBar.RefreshData();
        if (!isInit)
        {
            isInit = true;
            InitIAPPack();
        }
    }

    void InitIAPPack()
    {
        var iapConfig = ConfigManager.fruitFieldConfig.iapPack;
        int total = iapConfig.Length;
        for (int i = 0; i < total; i++)
        {
            IAPPackData packData = iapConfig[i];
            GameObject go = Instantiate(IAP_PACK_PREFAB);
            go.transform.SetParent(IAP_PACK_PARENT);
            go.transform.localScale = Vector3.one;
            IAPPackItem item = go.GetComponent<IAPPackItem>();
            item.Settup(packData, PURCHASE_PACK.GetSprite(packData.icon));
            // packData is declared inside the loop, so each button's listener gets its own pack
            // name.
            item.BTN_BUY.onClick.AddListener(() => OnBuyPack(packData.pack_name));
        }
    }

    public override void WalkedIn()
    {
        DataManager.OnChangeCoin += OnChangeCoin;

        base.WalkedIn();
    }

    public override bool PreWalkOut()
    {
        DataManager.OnChangeCoin -= OnChangeCoin;

        return base.PreWalkOut();
    }

    void OnChangeCoin()
    {
        uiTopBar.UpdateCoin();
    }

    void OnBuyPack(string pack)
    {
        Debug.Log(pack);
    }

    public void OnClose()
    {
        ViewManager.SwitchView(ViewIndex.MainView);
    }
}
