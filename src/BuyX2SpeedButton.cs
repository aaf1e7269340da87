/*
 * Speed-boost button that, while the boost runs, replaces its icon with a countdown and ignores
 * further clicks. ShowX2Time starts a coroutine that puts FruitFieldManager into double speed and
 * counts down 150 seconds from the start time stored in save data. When the countdown ends, it
 * restores the icon and stops the boost.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BuyX2SpeedButton : InGameBaseButton
{
    [SerializeField] private Text LBL_X2_TIME;
    [SerializeField] private GameObject X2_ICON;


    private bool isActiveX2;

    /// <summary>
    /// Clicks are ignored while the countdown runs, so the buy event cannot be sent again during a
    /// boost.
    /// </summary>
    public override void _OnMouseClick()
    {
        if(isActiveX2)
        {
            return;
        }
        
        base._OnMouseClick();
    }

    public void ShowX2Time()
    {
        LBL_X2_TIME.gameObject.SetActive(true);
        X2_ICON.SetActive(false);
        StartCoroutine("StartX2Time");
    }

    IEnumerator StartX2Time()
    {
        isActiveX2 = true;
        FruitFieldManager.I.ActiveSpeedX2();
        System.DateTime x2StartTime = DataManager.I.saveData.x2StartTime;

        bool stop = false;
        while(!stop)
        {
            System.TimeSpan diff = System.DateTime.Now - x2StartTime;
            // This uses the same 150-second window as IngameManager.CheckX2Time. For example, 37.6
            // s elapsed gives (int)112.4 = 112, which is shown as 01:52.
            int timeleft = (int)(150 - diff.TotalSeconds);

            if (timeleft <= 0)
            {
                LBL_X2_TIME.text = "00:00";
                stop = true;
            }
            else
            {
                int s = timeleft % 60;
                int m = timeleft / 60;

                LBL_X2_TIME.text = string.Format("{0:D2}:{1:D2}", m, s);
            }

            yield return new WaitForSeconds(0.25f);
        }

        yield return null;
        LBL_X2_TIME.gameObject.SetActive(false);
        X2_ICON.SetActive(true);
        FruitFieldManager.I.StopSpeedX2();
        
        isActiveX2 = false;
    }




}
