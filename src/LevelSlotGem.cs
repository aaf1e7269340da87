/*
 * Marks one level milestone on a progress bar: it shows the level label, switches between an
 * active background and a got label depending on whether the player's level has reached this
 * level, and places itself along the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSlotGem : CachedMonoBehaviour {

    [SerializeField]
    private Text LBL_LEVEL;
    [SerializeField]
    private GameObject OBJ_ACTIVE_BG;
    [SerializeField]
    private GameObject OBJ_TEXT_GOT;

    private int checkLv;

    public void SetupData(int lv)
    {
        checkLv = lv;
        LBL_LEVEL.text = "Lv." + lv;
        if (checkLv <= DataManager.I.saveData.level)
        {
            OBJ_ACTIVE_BG.SetActive(false);
            OBJ_TEXT_GOT.SetActive(true);
        }
        else
        {
            OBJ_ACTIVE_BG.SetActive(true);
            OBJ_TEXT_GOT.SetActive(false);
        }
    }

    public void RefeshPoint()
    {
        // Same check as SetupData, for use after the player's level changes.
        if (checkLv <= DataManager.I.saveData.level)
        {
            OBJ_ACTIVE_BG.SetActive(false);
            OBJ_TEXT_GOT.SetActive(true);
        }
        else
        {
            OBJ_ACTIVE_BG.SetActive(true);
            OBJ_TEXT_GOT.SetActive(false);
        }
    }

    public void CalPosition(int endLv)
    {
        float percent = (float)checkLv / endLv;

        RectTransform thisRect = this.GetComponent<RectTransform>();
        Vector2 anpos = thisRect.anchoredPosition;
        // Maps the 0-to-1 fraction onto -313.5..313.5, e.g. level 5 of 10 gives 0.5 and x = 0;
        // endLv must be nonzero.
        anpos.x = percent * 627f - 313.5f;
        thisRect.anchoredPosition = anpos;
    }
}
