/*
 * Enables the field's drag input on setup and cancels any drag in progress on leaving.
 */
using UnityEngine;

public class MainView : View
{
    [SerializeField] MainDragHandle dragHandle;
    public override void Setup(ViewParams viewParams)
    {
        dragHandle.SettupView();
    }

    public override void WalkedOut()
    {
        dragHandle.ResetDrag();
    }
}
