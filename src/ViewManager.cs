/*
 * Switches the game between pooled View screens one at a time. A switch records the outgoing view
 * in historyView for back navigation, walks the current view out and despawns it, then spawns the
 * target by its ViewIndex name, sets it up off screen and walks it in. Lifecycle calls run in a
 * fixed order: Setup, PreWalkIn, WalkIn, WalkedIn and the optional switch action on entry;
 * PreWalkOut, WalkOut, WalkedOut and SwitchingView on exit. A request for EmptyView is replaced by
 * the next view waiting in needShowView, if there is one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using PathologicalGames;

public class ViewManager : SingletonMono<ViewManager>
{
	public ViewIndex currentViewIndex = ViewIndex.MainView;
	/// <summary>
	/// Far-off local position where a newly spawned view is set up out of the camera's sight.
	/// </summary>
	Vector3 standByPos = new Vector3(-1000000, 0, 0);
	Vector3 originPos = Vector3.zero;
	System.Action switchAction;
	View currentView;
	View nextView;
	public static List<ViewIndex> historyView;
	public static Queue<ViewIndex> needShowView;

	ViewParams paramSwitchView;

	SpawnPool viewPool;

	void Start()
	{
		StartCoroutine(Init());
	}

	/// <summary>
	/// Waits to the end of the first frame before creating the static lists and showing the first
	/// view, so static calls made before then find the lists null.
	/// </summary>
	IEnumerator Init()
	{
		yield return new WaitForEndOfFrame();
		historyView = new List<ViewIndex>();
		needShowView = new Queue<ViewIndex>();
		viewPool = PoolManager.Pools["ViewManager"];
		SwitchView(currentViewIndex);
	}

	public static void SwitchPrevious(ViewParams viewParams = null, System.Action switchAction = null)
	{
		// historyView must hold at least one entry; _SwitchView then drops that entry because it
		// matches the target.
		int lastIndex = historyView.Count - 1;
		ViewIndex nextView = historyView[lastIndex];
		SwitchView(nextView, viewParams, switchAction);
	}

	public static void BackEmptyWithView(ViewIndex viewID, ViewParams viewParams = null, System.Action switchAction = null)
	{
		historyView.Clear();
		SwitchView(viewID, viewParams, switchAction);
	}

	public static void SwitchView(System.Action switchAction)
	{
		SwitchView(ViewIndex.EmptyView, null, switchAction);
	}

	public static void SwitchView(ViewIndex viewID)
	{
		I._SwitchView(viewID, null, null);
	}

	public static void SwitchView(ViewIndex viewID, System.Action switchAction)
	{
		I._SwitchView(viewID, null, switchAction);
	}

	public static void SwitchView(ViewIndex viewID, ViewParams viewParams, System.Action switchAction = null)
	{
		I._SwitchView(viewID, viewParams, switchAction);
	}

	void _SwitchView(ViewIndex viewID, ViewParams viewParams, System.Action _switchAction)
	{
		// Cancels any transition in progress; stopping by name works because both coroutines are
		// started by name.
		StopCoroutine("ExecuteWalkIn");
		StopCoroutine("ExecuteWalkOut");

		if (viewID == ViewIndex.EmptyView)
		{
			if (needShowView.Count > 0)
			{
				viewID = needShowView.Dequeue();
			}
		}

		currentViewIndex = viewID;
		paramSwitchView = viewParams;
		switchAction = _switchAction;

		if (historyView.Count > 0)
		{
			int lastViewIndex = historyView.Count - 1;
			// Going back to the previous view pops it, e.g. history [Main] while on Shop and a
			// switch to Main gives []; any other switch pushes the outgoing view.
			if (historyView[lastViewIndex] == currentViewIndex)
			{
				historyView.RemoveAt(lastViewIndex);
			}
			else if (currentView != null)
			{
				historyView.Add(currentView.viewID);
			}
		}
		else if (currentView != null)
		{
			historyView.Add(currentView.viewID);
		}

		if (currentView == null)
		{
			LoadNextView();
		}
		else
		{
			StartCoroutine("ExecuteWalkOut");
		}
	}

	public static void RefreshView(RefreshViewParams refreshParams = null)
	{
		I._RefreshView(refreshParams);
	}

	void _RefreshView(RefreshViewParams refreshParams)
	{
		if (currentView != null)
		{
			currentView.Refresh(refreshParams);
		}
	}

	void LoadNextView()
	{
		if (nextView != null)
		{
			viewPool.Despawn(nextView.transform);
		}
		// The pool entry is looked up by the enum name, so prefab names must match the ViewIndex
		// values.
		nextView = viewPool.Spawn(currentViewIndex.ToString()).GetComponent<View>();
		if (nextView == null)
		{
			Debug.LogError("[ViewManager] Not found " + currentViewIndex.ToString());
		}
		else
		{
			MoveViewToStandByViewsArea(nextView);
			nextView.Setup(paramSwitchView);
			StartCoroutine("ExecuteWalkIn");
		}
	}

	IEnumerator ExecuteWalkIn()
	{
		currentView = nextView;
		nextView = null;
		currentView.PreWalkIn();
		MoveViewToCamera(currentView);
		// The value WalkIn returns is the delay in seconds before WalkedIn and the switch action
		// run.
		yield return new WaitForSeconds(currentView.WalkIn());
		currentView.WalkedIn();
		if (switchAction != null)
		{
			switchAction();
		}
	}

	IEnumerator ExecuteWalkOut()
	{
		currentView.PreWalkOut();
		yield return new WaitForSeconds(currentView.WalkOut());
		currentView.WalkedOut();
		yield return null;
		currentView.SwitchingView();
		yield return null;
		if (currentView != null)
		{
			// Textures the view lists are unloaded before the view goes back to the pool.
			foreach (var t in currentView.texturesUnloadWhenDestroy)
			{
				if (t != null)
					Resources.UnloadAsset(t);
			}

			viewPool.Despawn(currentView.transform);
		}
		currentView = null;

		yield return null;
		UnloadResources();
		LoadNextView();
		yield return null;
	}

	void UnloadResources(bool forceUnload = false)
	{
	}

	void MoveViewToStandByViewsArea(View view)
	{
		view.transform.parent = gameObject.transform;
		view.transform.localPosition = standByPos;
	}

	void MoveViewToCamera(View view)
	{
		view.transform.parent = gameObject.transform;
		view.transform.localPosition = originPos;
	}
}

public class ViewParams
{

}

public class RefreshViewParams
{

}

public class UnlockViewParams : ViewParams
{
    public FruitSlot unlockSlot;

    public UnlockViewParams(FruitSlot unlockSlot_)
    {
        unlockSlot = unlockSlot_;
    }
}
