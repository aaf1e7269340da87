/*
 * Fills one in-app purchase pack entry from its data: price with a dollar sign, diamond amount,
 * icon, and a sale badge shown only when sale is positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPPackItem : CachedMonoBehaviour
{
    public Button BTN_BUY;
    [SerializeField]
    private Text LBL_PRICE;
    [SerializeField]
    private Text LBL_DIAMOND;
    [SerializeField]
    private Text LBL_SALE;
    [SerializeField]
    private Image IMG_ICON;
    [SerializeField]
    private GameObject OBJ_SALE;

    public void Settup(IAPPackData data, Sprite icon)
    {
        LBL_PRICE.text = "$" + data.price;
        LBL_DIAMOND.text = data.diamond.ToString();
        IMG_ICON.sprite = icon;
        // A sale of 20 reads "+20% OFF"; zero or a negative value hides the badge.
        if (data.sale > 0)
        {
            LBL_SALE.text = "+" + data.sale + "% OFF";
            OBJ_SALE.SetActive(true);
        }
        else
        {
            OBJ_SALE.SetActive(false);
        }
    }
}
