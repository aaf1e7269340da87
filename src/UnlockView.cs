/*
 * Presents a newly unlocked fruit: the two fruits that merged, the result with its name, and the
 * next fruit in the chain. Each is looked up from the unlocked slot's level in config. Closing
 * returns to the main view and then starts the slot's fuse effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockView : View
{
    [SerializeField] Animator animCtr;
    [SerializeField] Image FRUIT_1, FRUIT_2, FRUIT_MERG;
    [SerializeField] Text FRUIT_MERG_NAME; 
    [SerializeField] Image FRUIT_NEXT;  
    [SerializeField] Image SPEED,EARNINGS;
    [SerializeField] UnityEngine.U2D.SpriteAtlas FRUIT_PACK;
    private FruitSlot unlockSlot;
    public override void Setup(ViewParams viewParams)
    {
        UnlockViewParams unlockViewParam = viewParams as UnlockViewParams;
        unlockSlot = unlockViewParam.unlockSlot;
        // The sprites use the level below and the level above the slot's own level.
        FruitData preFruitD = ConfigManager.fruitFieldConfig.GetFruitData(unlockSlot.slotData.fruit_lv-1);
        FruitData nextFruitD = ConfigManager.fruitFieldConfig.GetFruitData(unlockSlot.slotData.fruit_lv+1);
        FruitData currentFruitD = ConfigManager.fruitFieldConfig.GetFruitData(unlockSlot.slotData.fruit_lv);
        // Both inputs show the same sprite, since a fuse combines two fruits of equal level.
        FRUIT_1.sprite = FRUIT_PACK.GetSprite(preFruitD.fruit_spr);
        FRUIT_2.sprite = FRUIT_PACK.GetSprite(preFruitD.fruit_spr);
        FRUIT_MERG.sprite = FRUIT_PACK.GetSprite(currentFruitD.fruit_spr);
        FRUIT_MERG_NAME.text = currentFruitD.fruit_name;
        FRUIT_NEXT.sprite = FRUIT_PACK.GetSprite(nextFruitD.fruit_spr);
    }

    #region UI_CALLBACK    
    public void OnShare()
    {

    }

    public void OnClose()
    {
        // DoMergFX skips the effect when this screen opens, so it is started here through the
        // switch callback.
        ViewManager.SwitchView(ViewIndex.MainView,()=>{unlockSlot.StartFuseFruitFX(false);});    
    }
    #endregion
}
