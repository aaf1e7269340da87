/*
 * Daily quest screen; its Setup ignores the parameters it receives.
 */
using UnityEngine;

public class DailyQuestView : View {

    public override void Setup(ViewParams viewParams)
    {
        
    }
}
