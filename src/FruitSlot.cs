/*
 * One field slot that holds a fruit level, its sprites and animators, and its work and gift state.
 * slotData carries fruit_lv (negative means empty), isWorking and needVip. The local flags
 * isVipLocked, isShowGift and isOpeningGift gate dragging, merging and clicks. Drag handlers set
 * the fruit animator's integer "state". Sending a fruit to the blender starts DoWorking, which
 * pays money each earning cycle. Merging raises the level through FuseFruit and then plays the
 * fuse effect. Gifts come from AddGift and open either on click or after five seconds.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.U2D;

public class FruitSlot : CachedMonoBehaviour
{

    //Cache Animator
    [SerializeField] private Animator BG_ANIMATOR;
    [SerializeField] private Animator FRUIT_ANIMATOR;
    [SerializeField] private Animator GIFT_ANIMATOR;
    [SerializeField] private Animator FRUIT_ACTIVE_ANIM;
    //Cache Sprite
    [SerializeField] private GameObject FRUIT_BASE_OBJ;
    public SpriteRenderer FRUIT_BASE_SPR;
    [SerializeField] private SpriteMask FRUIT_BASE_MASK;
    public SpriteRenderer FRUIT_BASE_STAMP_SPR;
    [SerializeField] private SpriteRenderer FRUIT_BASE_FADE_SPR;
    [SerializeField] private SpriteRenderer FRUIT_BASE_STAMP_FADE_SPR;


    //Effect Fruit Fusion
    [SerializeField] private SpriteRenderer FRUIT_1;
    [SerializeField] private SpriteRenderer FRUIT_2;
    [SerializeField] private SpriteRenderer FRUIT_3;
    [SerializeField] private SpriteRenderer FRUIT_4;

    //Atlas
    [SerializeField] private SpriteAtlas FRUIT_PACK;
    [SerializeField] private SpriteAtlas FRUIT_OUTLINE_PACK;
    [SerializeField] private SpriteAtlas FRUIT_STAMP_PACK;

    [HideInInspector] public int slotIndex;
    [HideInInspector] public SlotData slotData;

    /// <summary>
    /// Set in SettupData and ReloadLevelUp from slotData.needVip and the player's VIP status. A
    /// locked slot blocks dragging, and clicking it only logs.
    /// </summary>
    private bool isVipLocked;
    /// <summary>
    /// isShowGift stays true from AddGift until the open animation finishes. isOpeningGift covers
    /// only the final 1.15 s, so a second click cannot restart the opening.
    /// </summary>
    private bool isShowGift;
    private bool isOpeningGift;

    /// <summary>
    /// Copied from the fruit config whenever the level is set. DoWorking reads these values on
    /// every cycle.
    /// </summary>
    private float earningTime;
    private int earningMoney;

    private Transform _cachedFruif;
    public Transform fruit_trans
    {
        get
        {
            if (_cachedFruif == null)
            {
                _cachedFruif = FRUIT_ANIMATOR.GetComponent<Transform>();
            }

            return _cachedFruif;
        }
    }

    private Transform fruitInBlender;

    /// <summary>
    /// Resets the local flags before reading the slot. A fruit level of 0 or more loads its earning
    /// values and sprites, then picks fruit state 4 if the fruit is working and 1 if not. An empty
    /// slot gets state 0 and keeps whatever earning values it had before.
    /// </summary>
    public void SettupData(SlotData data)
    {
        slotData = data;

        isVipLocked = false;
        isShowGift = false;
        isOpeningGift = false;


        if (data.fruit_lv >= 0)
        {
            FruitData tmpData = ConfigManager.fruitFieldConfig.GetFruitData(slotData.fruit_lv);

            earningTime = tmpData.earning_time;
            earningMoney = tmpData.earning;

            SetFruitSprite(tmpData.fruit_spr);

            if (slotData.isWorking)
            {
                SetFruitAnimation(4);
            }
            else
            {
                SetFruitAnimation(1);
            }
        }
        else
        {
            SetFruitAnimation(0);
        }

        // IsBought is false only when the slot needs VIP, the player is not VIP, and the slot is
        // empty. For example, a non-VIP player with a fruit already in a VIP slot still sees it as
        // bought, but the slot stays locked.
        if (data.needVip)
        {
            if (!DataManager.I.CheckVipUser())
            {
                isVipLocked = true;
                if (data.fruit_lv >= 0)
                {
                    BG_ANIMATOR.SetBool("IsBought", true);
                }
                else
                {
                    BG_ANIMATOR.SetBool("IsBought", false);
                }
            }
            else
            {
                BG_ANIMATOR.SetBool("IsBought", true);
            }
        }
        else
        {
            BG_ANIMATOR.SetBool("IsBought", true);
        }

        StartCoroutine("DoActiveFruit");
    }

    void SetFruitAnimation(int state)
    {
        FRUIT_ANIMATOR.SetInteger("state", state);
    }

    void SetGiftAnimation(int state)
    {
        GIFT_ANIMATOR.SetInteger("state", state);
    }

    /// <summary>
    /// fruit_spr is an atlas key. The outline atlas is looked up with the key plus "b" and the
    /// stamp atlas with the key plus "_stamp", so key "f1" reads "f1", "f1b" and "f1_stamp". The
    /// mask copies the base sprite so its shape follows the fruit.
    /// </summary>
    void SetFruitSprite(string fruit_spr)
    {
        FRUIT_BASE_SPR.sprite = FRUIT_PACK.GetSprite(fruit_spr);
        FRUIT_BASE_MASK.sprite = FRUIT_BASE_SPR.sprite;
        FRUIT_BASE_FADE_SPR.sprite = FRUIT_OUTLINE_PACK.GetSprite(string.Format("{0}b", fruit_spr));
        FRUIT_BASE_STAMP_SPR.sprite = FRUIT_STAMP_PACK.GetSprite(string.Format("{0}_stamp", fruit_spr));
        FRUIT_BASE_STAMP_FADE_SPR.sprite = FRUIT_STAMP_PACK.GetSprite(string.Format("{0}_stamp", fruit_spr));
    }


    /// <summary>
    /// FRUIT_1 to FRUIT_3 must read the base sprite before it is replaced. They therefore show the
    /// old fruit, while FRUIT_4 and the base layers show the new one.
    /// </summary>
    void SetFuseFruitSprite(string fruit_spr)
    {
        FRUIT_1.sprite = FRUIT_BASE_SPR.sprite;
        FRUIT_2.sprite = FRUIT_BASE_SPR.sprite;
        FRUIT_3.sprite = FRUIT_BASE_SPR.sprite;
        FRUIT_4.sprite = FRUIT_PACK.GetSprite(fruit_spr);

        FRUIT_BASE_SPR.sprite = FRUIT_4.sprite;
        FRUIT_BASE_MASK.sprite = FRUIT_BASE_SPR.sprite;
        FRUIT_BASE_FADE_SPR.sprite = FRUIT_OUTLINE_PACK.GetSprite(string.Format("{0}b", fruit_spr));
        FRUIT_BASE_STAMP_SPR.sprite = FRUIT_STAMP_PACK.GetSprite(string.Format("{0}_stamp", fruit_spr));
        FRUIT_BASE_STAMP_FADE_SPR.sprite = FRUIT_STAMP_PACK.GetSprite(string.Format("{0}_stamp", fruit_spr));
    }

    /// <summary>
    /// Moves the slot and repeats the VIP check from SettupData, leaving fruit, gift and work state
    /// unchanged.
    /// </summary>
    public void ReloadLevelUp(Vector3 newPos)
    {
        transform_.position = newPos;

        isVipLocked = false;

        if (slotData.needVip)
        {
            if (!DataManager.I.CheckVipUser())
            {
                isVipLocked = true;
                if (slotData.fruit_lv >= 0)
                {
                    BG_ANIMATOR.SetBool("IsBought", true);
                }
                else
                {
                    BG_ANIMATOR.SetBool("IsBought", false);
                }
            }
            else
            {
                BG_ANIMATOR.SetBool("IsBought", true);
            }
        }
        else
        {
            BG_ANIMATOR.SetBool("IsBought", true);
        }
    }
  

    public void OnSelectDragFruit()
    {
        SetFruitAnimation(3);
    }


    public void OnEndDragFruit()
    {
        SetFruitAnimation(1);
    }


    public void OnDragHover()
    {
        SetFruitAnimation(2);
    }

    public void OnEndDragHover()
    {
        SetFruitAnimation(1);
    }


    /// <summary>
    /// The order of checks matters. A shown gift opens first, then a working fruit is recalled, and
    /// a VIP-locked slot only logs; an idle unlocked slot does nothing. When recalling, isWorking
    /// is cleared before the rate label is refreshed and StopWorking runs.
    /// </summary>
    public void OnClickSlot()
    {
        if (isShowGift)
        {
            OpenGift();
        }
        else if (slotData.isWorking)
        {
            slotData.isWorking = false;
            IngameManager.I.UpdateMoneyPerSecond();
            StopWorking();
        }
        else if (isVipLocked)
        {
            Debug.Log("Show Buy VIP");
        }
        else
        {
        }
    }

    public bool CanDrag()
    {
        // Both checks refuse any slot with needVip, even for a VIP player. CanSwitchPos omits the
        // fruit-level check, so it also holds for empty slots.
        return  !isVipLocked && !isShowGift && !slotData.isWorking && !slotData.needVip && slotData.fruit_lv >= 0;
    }

    public bool CanSwitchPos()
    {
        return !isVipLocked && !isShowGift && !slotData.isWorking && !slotData.needVip;
    }

    public bool IsEmptySlot()
    {
        return !isVipLocked && slotData.fruit_lv < 0;
    }

    public void OnDragToBlender()
    {
        SetFruitAnimation(4);
        slotData.isWorking = true;
        StartWorking();
    }

    public void OnDragToTrash()
    {
        // The sell price depends on both the fruit level and the player level. The slot is emptied
        // after the money is paid and the popup is shown.
        ConfigFruitPriceRecord fruitRecord = ConfigManager.configFruitPrice.GetFruitByLv(slotData.fruit_lv, DataManager.I.saveData.level);

        DataManager.I.AddMoney(fruitRecord.sell_price);
        EffectManager.I.SpawmEarningMoney(fruitRecord.sell_price, transform_.position);
        SetSlotEmpty();
    }

    public void ShowCanMergMask(bool show, int fruitId)
    {
        if (show)
        {
            // Highlights only a slot that holds the same level as the dragged fruit and is neither
            // working nor showing a gift.
            if (fruitId == slotData.fruit_lv && !slotData.isWorking && !isShowGift)
            {
                BG_ANIMATOR.SetBool("CanMerge", true);
            }
            else
            {
                BG_ANIMATOR.SetBool("CanMerge", false);
            }
        }
        else
        {
            BG_ANIMATOR.SetBool("CanMerge", false);
        }
    }

    public void DoSwitch(int fruitId)
    {
        slotData.fruit_lv = fruitId;

        FruitData tmpData = ConfigManager.fruitFieldConfig.GetFruitData(fruitId);

        earningTime = tmpData.earning_time;
        earningMoney = tmpData.earning;

        SetFruitSprite(tmpData.fruit_spr);
        SetFruitAnimation(3);
    }

    public void SetSlotFruit(int fruitId)
    {
        FruitData tmpData = ConfigManager.fruitFieldConfig.GetFruitData(fruitId);

        earningTime = tmpData.earning_time;
        earningMoney = tmpData.earning;

        slotData.fruit_lv = fruitId;
        SetFruitSprite(tmpData.fruit_spr);
        SetFruitAnimation(3);
    }

    public void SetSlotEmpty()
    {
        slotData.fruit_lv = -1;
        SetFruitAnimation(0);
    }

    /// <summary>
    /// Raises the level by one and grants the new level's merg_exp, but leaves the sprites
    /// unchanged. StartFuseFruitFX reads the raised level, so FuseFruit must run first for FRUIT_4
    /// to show the merged fruit.
    /// </summary>
    public void FuseFruit()
    {
        slotData.fruit_lv++;

        FruitData tmpData = ConfigManager.fruitFieldConfig.GetFruitData(slotData.fruit_lv);

        earningTime = tmpData.earning_time;
        earningMoney = tmpData.earning;

        DataManager.I.AddExp(tmpData.merg_exp);
    }

    public void StartFuseFruitFX(bool useFX = true)
    {
        FruitData tmpData = ConfigManager.fruitFieldConfig.GetFruitData(slotData.fruit_lv);
        SetFuseFruitSprite(tmpData.fruit_spr);
        SetFruitAnimation(1);

        // Animator.Play with layer -1 restarts "Fruit_Merge" from time 0. In this branch the
        // experience effect is left to EndFuseFruitFX rather than spawned immediately as below.
        if (useFX)
        {
            FRUIT_ANIMATOR.Play("Fruit_Merge", -1, 0f);
        }
        else
        {
            EffectManager.I.SpawmExp(transform_.position);
        }
    }

    public void EndFuseFruitFX()
    {
        EffectManager.I.SpawmExp(transform_.position);
    }

    public void BuyFruit(int fruit_lv)
    {
        slotData.fruit_lv = fruit_lv;

        FruitData tmpData = ConfigManager.fruitFieldConfig.GetFruitData(fruit_lv);

        earningTime = tmpData.earning_time;
        earningMoney = tmpData.earning;

        SetFruitSprite(tmpData.fruit_spr);
        SetFruitAnimation(7);
    }

    public void AddGift()
    {
        // The gift fruit level comes from the current player level's config, and its earning
        // values and sprites load at once. Fruit state 1 is set only when OpenGiftFX finishes.
        slotData.fruit_lv = ConfigManager.fruitFieldConfig.GetLevelData(DataManager.I.saveData.level).gift_fruit_id;
        
        FruitData tmpData = ConfigManager.fruitFieldConfig.GetFruitData(slotData.fruit_lv);

        earningTime = tmpData.earning_time;
        earningMoney = tmpData.earning;

        SetFruitSprite(tmpData.fruit_spr);

        
        isShowGift = true;

        StartCoroutine("ShowGiftFX");
    }

    void OpenGift()
    {
        // Stops the auto-open timer so a click does not open the gift twice; a gift already opening
        // is left to finish.
        if (isOpeningGift) return;
        StopCoroutine("ShowGiftFX");
        DoOpenGift();
    }

    IEnumerator ShowGiftFX()
    {
        SetGiftAnimation(1);

        yield return new WaitForSeconds(5);
        DoOpenGift();
    }

    void DoOpenGift()
    {
        isOpeningGift = true;
        StartCoroutine("OpenGiftFX");
    }

    IEnumerator OpenGiftFX()
    {
        // Waits 1.15 s after setting gift state 2. Only then does the fruit go to state 1 and the
        // gift flags clear, which re-enables dragging and merging.
        SetGiftAnimation(2);
        yield return new WaitForSeconds(1.15f);

        SetFruitAnimation(1);
        isShowGift = false;
        isOpeningGift = false;
    }

    public void StartWorking()
    {
        // The returned transform is kept so StopWorking can despawn this effect. DoWorking is
        // stopped before it is restarted, so only one payout loop runs from here.
        fruitInBlender = EffectManager.I.SpawmFruitInBlender(FRUIT_BASE_SPR.sprite);

        StopCoroutine("DoWorking");
        StartCoroutine("DoWorking");
    }

    public void StopWorking()
    {
        // Tears down in a fixed order: the blender effect, the blender's record of this slot, then
        // the payout loop. A fruit icon then spawns at (0, 4.5) and flies to the fruit in 0.15 s;
        // on arrival the fruit returns to state 1 and the icon is despawned.
        EffectManager.I.DespawmFX(fruitInBlender);

        FruitFieldManager.I.blenderHandle.RemoveFruitWork(slotData);

        StopCoroutine("DoWorking");
        FruitIcon tmpIcon = EffectManager.I.SpawmFruitIcon();
        tmpIcon.fruitSpr.sprite = FRUIT_BASE_SPR.sprite;
        tmpIcon.stampSpr.sprite = FRUIT_BASE_STAMP_SPR.sprite;
        tmpIcon.transform_.position = new Vector3(0, 4.5f, 0);
        tmpIcon.transform_.DOMove(fruit_trans.position, 0.15f).OnComplete(()=> {
            SetFruitAnimation(1);
            EffectManager.I.DespawmFX(tmpIcon.transform_);
        });
        
    }

    IEnumerator DoWorking()
    {

        // The flag is checked only after each payout, so clearing it by itself still lets the
        // current wait pay once. StopWorking ends the loop at once.
        while (slotData.isWorking)
        {
            if (FruitFieldManager.I.isActiveX2)
            {
                // The X2 flag is read at the start of each wait, so a 4 s fruit pays every 2 s
                // while the boost is on. A change in the flag takes effect from the next cycle.
                yield return new WaitForSeconds(earningTime / 2);
            }
            else
            {
                yield return new WaitForSeconds(earningTime);
            }

            // The payout is truncated after the multiplier, so 7 × 1.5 = 10.5 pays 10. Money is
            // added here, but the money label is refreshed later, when the cup effect's
            // EndAnimation runs.
            int flyMoney = (int) (earningMoney * IngameManager.I.increaseEarning);
            DataManager.I.AddMoney(flyMoney);

            EffectManager.I.SpawmCup(flyMoney, FRUIT_BASE_SPR.sprite);
        }

        yield return null;
    }

    IEnumerator DoActiveFruit()
    {
        // The hash is computed once. Every 2 to 4 s, chosen at random, "Fruit_idle" plays on
        // FRUIT_ACTIVE_ANIM, but only while the base fruit object is active.
        int hash = Animator.StringToHash("Fruit_idle");
        yield return null;
        while (true)
        {
            float t = Random.Range(2f, 4f);
            yield return new WaitForSeconds(t);

            if (FRUIT_BASE_OBJ.activeSelf)
            {
                FRUIT_ACTIVE_ANIM.Play(hash);
            }
        }
    }

}
