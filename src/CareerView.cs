/*
 * Career screen whose Setup does nothing; OnClose returns to the main view.
 */
using UnityEngine;

public class CareerView : View {

    public override void Setup(ViewParams viewParams)
    {
        
    }

    public void OnClose()
    {
        ViewManager.SwitchView(ViewIndex.MainView);
    }
}
