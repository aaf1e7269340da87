/*
 * Confirmation dialog: OK quits the application, Cancel hides the top dialog.
 */
using UnityEngine;

public class ExitGameDialog : BaseDialog
{
	public void OnOK()
	{
		Application.Quit();
	}

	public void OnCancel()
	{
		DialogManager.Hide();
	}
}
