/*
 * Shared UI: a timed "no more slot" notice and the loading mask that GameManager hides once the
 * game is ready.
 */
using DG.Tweening;
using UnityEngine;

public class GlobalUI : SingletonMono<GlobalUI>
{
    [SerializeField]
    private GameObject NO_MORE_SLOT;
    private bool isShowNoMoreSlot = false;
    private float showNoMoreSlotTime = 0;

    [SerializeField]
    private GameObject LOADING_MASK;

    /// <summary>
    /// Shows the notice for about two seconds; calling this again restarts the timer.
    /// </summary>
    public void ShowNoSlot()
	{
        isShowNoMoreSlot = true;
        showNoMoreSlotTime = 2.0f;
        NO_MORE_SLOT.SetActive(true);
    }

    private void Update()
	{
        if (isShowNoMoreSlot)
		{
            // The check comes before the decrement, so the notice is hidden in the first frame
            // after the timer drops below zero.
            if(showNoMoreSlotTime < 0)
			{
                isShowNoMoreSlot = false;
                NO_MORE_SLOT.SetActive(false);
            }

            showNoMoreSlotTime -= Time.deltaTime;
        }
	}

    public void HideLoading()
	{
        LOADING_MASK.SetActive(false);
	}
}
