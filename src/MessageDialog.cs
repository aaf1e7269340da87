/*
 * Shows text from a MessageDialogParams; Setup needs that type, since any other argument leaves
 * param null.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageDialog : BaseDialog
{
    public Text msg;

    public override void Setup(DialogParams dialogParams)
    {
        MessageDialogParams param = dialogParams as MessageDialogParams;
        msg.text = param.msg;
    }

    public void OnBack()
    {
        DialogManager.Hide();
    }
}
