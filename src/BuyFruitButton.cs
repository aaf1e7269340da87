/*
 * Buy-fruit button that shows the fruit price and dims itself when the player cannot afford it.
 * IngameManager sets the price through SetFruitPrice and toggles SetFade from CheckCanBuyFruit.
 * Press scaling and clicks come from InGameBaseButton.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BuyFruitButton : InGameBaseButton
{
    [SerializeField] private Text LBL_FRUIT_PRINCE;
    [SerializeField] private CanvasGroup canvasGr;
    [SerializeField] private SpriteRenderer bgSpr;
    [SerializeField] private SpriteRenderer iconSpr;
    [SerializeField] private SpriteRenderer moneySpr;

    public void SetFruitPrice(int price)
    {
        LBL_FRUIT_PRINCE.text = StringHelper.ConvertNumberMilion(price);
    }

    /// <summary>
    /// When faded, the button stays visible but translucent: the canvas group is at half alpha and
    /// the three sprites are at 0.7 alpha. When not faded, everything is fully opaque.
    /// </summary>
    public void SetFade(bool isFade)
    {
        if (isFade)
        {
            canvasGr.alpha = 0.5f;
            bgSpr.color = new Color(1, 1, 1, 0.7f);
            iconSpr.color = new Color(1, 1, 1, 0.7f);
            moneySpr.color = new Color(1, 1, 1, 0.7f);
        }
        else
        {
            canvasGr.alpha = 1;
            bgSpr.color = Color.white;
            iconSpr.color = Color.white;
            moneySpr.color = Color.white;
        }
    }
}
