/// <summary>
/// Base type for payloads passed to BaseDialog.Setup; each dialog casts it to its own subclass with
/// as.
/// </summary>
public class DialogParams
{
	
}

public class MessageDialogParams : DialogParams
{
	public string msg;

	
}

public class OfflineDialogParam : DialogParams
{
	public int money;

	public OfflineDialogParam(int m)
	{
		money = m;
	}

	
}
