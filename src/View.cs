/*
 * Base for full-screen views. Start applies the same world-space canvas sizing as BaseDialog. The
 * virtual hooks default to doing nothing: PreWalkIn and PreWalkOut return true, and WalkIn and
 * WalkOut return 0.
 */
using UnityEngine;

public class View : MonoBehaviour
{
	public ViewIndex viewID;
	public Texture2D[] texturesUnloadWhenDestroy;

	private void Start()
	{
		Canvas c = GetComponent<Canvas>();
		if (c.renderMode == RenderMode.WorldSpace)
		{
			c.worldCamera = Camera.main;
			float ratio = (float)Screen.width / Screen.height;
			float widthCal = 1334f * ratio;
			if (widthCal < 730)
			{
				float height = 750f / ratio;
				GetComponent<RectTransform>().sizeDelta = new Vector2(750f, height);
			}
			else
			{
				GetComponent<RectTransform>().sizeDelta = new Vector2(widthCal, 1334f);
			}
		}
	}

	public virtual void Setup(ViewParams viewParams)
	{

	}

	public virtual void Refresh(RefreshViewParams refreshParams)
	{

	}

	public void SwitchingView()
	{
		
	}

	public virtual bool PreWalkIn()
	{
		return true;
	}

	public virtual bool PreWalkOut()
	{
		return true;
	}

	public virtual void WalkedIn()
	{

	}

	public virtual void WalkedOut()
	{

	}

	/// <summary>
	/// Subclasses return a float here; the base returns 0.
	/// </summary>
	public virtual float WalkIn()
	{
		return 0f;
	}

	public virtual float WalkOut()
	{
		return 0f;
	}
}
