/*
 * Shows one level-up reward with its icon, its name and its amount.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class LevelUpReward : CachedMonoBehaviour
{
    [SerializeField]
    private Image IMG_ICON;
    [SerializeField]
    private GameObject OBJ_NOTIFI;
    [SerializeField]
    private Text LBL_NOTIFI_NUM;
    [SerializeField]
    private Text LBL_REWARD_NAME;
    [SerializeField]
    private Text LBL_REWARD_NUMBER;

    /// <summary>
    /// The icon sprite is supplied by the caller rather than looked up from the data.
    /// </summary>
    public void SetupData(RewardData data, Sprite icon)
    {
        IMG_ICON.sprite = icon;
        // Slot rewards put the amount on the notification badge and hide the number label; all
        // other types do the reverse.
        if (data.reward_type == REWARD_TYPE.FRUIT_SLOT)
        {
            OBJ_NOTIFI.SetActive(true);
            LBL_REWARD_NUMBER.gameObject.SetActive(false);
            LBL_NOTIFI_NUM.text = "+" + data.number;
            LBL_REWARD_NAME.text = "Fruit Slot";
        }
        else if (data.reward_type == REWARD_TYPE.BLENDER_SLOT)
        {
            OBJ_NOTIFI.SetActive(true);
            LBL_REWARD_NUMBER.gameObject.SetActive(false);
            LBL_NOTIFI_NUM.text = "+" + data.number;
            LBL_REWARD_NAME.text = "Blender";
        }
        else
        {
            OBJ_NOTIFI.SetActive(false);
            LBL_REWARD_NUMBER.gameObject.SetActive(true);
            LBL_REWARD_NUMBER.text = "+" + data.number;
            // A reward type not matched below keeps whatever name text the label already had.
            if (data.reward_type == REWARD_TYPE.GEM)
            {
                LBL_REWARD_NAME.text = "Diamonds";
            }
            else if (data.reward_type == REWARD_TYPE.COIN)
            {
                LBL_REWARD_NAME.text = "Coins";
            }
            else if (data.reward_type == REWARD_TYPE.CUP)
            {
                LBL_REWARD_NAME.text = "Cup";
            }
        }
    }
}
