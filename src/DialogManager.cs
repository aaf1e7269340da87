/*
 * Keeps a stack of pooled dialogs, with the top one as currentDialog. Show spawns the prefab named
 * after the DialogIndex from the "DialogManager" pool, runs Setup, pushes the dialog and walks it
 * in. Hide works only on the top dialog: it walks it out, pops and despawns it, unloads its listed
 * textures, walks in the dialog beneath and then runs the callback. Init runs only after the first
 * frame ends, so Show before that finds no pool or stack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class DialogManager : SingletonMono<DialogManager>
{
	private List<BaseDialog> dialogStack;
	private BaseDialog currentDialog;
	private SpawnPool dialogPool;

	public static BaseDialog CurrentDialog()
	{
		return I.currentDialog;
	}

	private IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		Init();
	}

	private void Init()
	{
		dialogPool = PoolManager.Pools["DialogManager"];
		dialogStack = new List<BaseDialog>();
		currentDialog = null;
	}

	public static void Show(DialogIndex dialogID)
	{
		Show(dialogID, null);
	}

	public static void Show(DialogIndex dialogID, DialogParams dialogParams)
	{
		I._Show(dialogID, dialogParams);
	}

	private void _Show(DialogIndex dialogID, DialogParams dialogParams)
	{
		// The pool must hold a prefab whose name equals the enum value's name.
		Transform t = dialogPool.Spawn(dialogID.ToString());
		BaseDialog dialog = t.GetComponent<BaseDialog>();
		if (dialog == null)
		{
			Debug.LogError("dialog prefab not found " + dialogID.ToString());
			return;
		}
		dialog.transform_.SetParent(gameObject.transform);
		dialog.transform_.localPosition = Vector3.zero;
		dialog.dialogID = dialogID;
		dialog.Setup(dialogParams);
		dialogStack.Add(dialog);
		currentDialog = dialog;
		StartCoroutine("ExecuteWalkIn");
	}

	public static void Hide()
	{
		HideAndRun(I.currentDialog, null);
	}

	public static void Hide(BaseDialog dialog)
	{
		HideAndRun(dialog, null);
	}

	public static void HideAndRun(BaseDialog dialog, System.Action callback)
	{
		I._Hide(dialog, callback);
	}

	private void _Hide(BaseDialog dialog, System.Action callback)
	{
		if (dialog == null)
		{
			return;
		}
		// Only the top dialog can be hidden; any other request is logged and ignored.
		if (dialog != currentDialog)
		{
			Debug.LogError("[DialogManager] Hide wrong dialog!!!");
			Debug.LogError("Current dialog: " + ((currentDialog != null) ? currentDialog.dialogID : DialogIndex.None));
			Debug.LogError("Hide dialog: " + dialog.dialogID);
			return;
		}
		// Unity runs a coroutine up to its first yield inside StartCoroutine, so WalkOut runs on
		// this dialog before it is removed.
		StartCoroutine(ExecuteWalkOut());
		dialogStack.Remove(dialog);
		if (dialogPool.IsSpawned(dialog.gameObject.transform))
		{
			dialogPool.Despawn(dialog.gameObject.transform);
		}
		Resources.UnloadUnusedAssets();
		// currentDialog is still the dialog being hidden at this point, so its own textures are
		// the ones unloaded.
		if (currentDialog != null)
		{
			for (int i = 0; i < currentDialog.texturesUnloadWhenDestroy.Count; i++)
			{
				if (currentDialog.texturesUnloadWhenDestroy[i] != null)
				{
					Resources.UnloadAsset(currentDialog.texturesUnloadWhenDestroy[i]);
				}
			}
			Resources.UnloadUnusedAssets();
		}
		// Brings back the dialog underneath, or clears currentDialog when the stack ends up empty.
		if (dialogStack.Count > 0)
		{
			currentDialog = dialogStack[dialogStack.Count - 1];
			StartCoroutine("ExecuteWalkIn");
		}
		else
		{
			currentDialog = null;
		}
		// The callback runs after the dialog beneath has been made current and walked in.
		if (callback != null)
		{
			callback();
		}
	}

	private IEnumerator ExecuteWalkIn()
	{
		if (currentDialog != null)
		{
			currentDialog.WalkIn();
		}
		yield break;
	}

	private IEnumerator ExecuteWalkOut()
	{
		if (currentDialog != null)
		{
			currentDialog.WalkOut();
		}
		yield break;
	}
}
