/*
 * Base for dialog prefabs: Start finds the Content child and, on a world-space canvas, binds the
 * main camera and sizes the canvas to the screen's aspect. Setup, WalkIn and WalkOut are empty
 * hooks that DialogManager calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseDialog : CachedMonoBehaviour
{
	public DialogIndex dialogID;
	public List<Texture2D> texturesUnloadWhenDestroy;
	protected RectTransform contentRect;

	void Start()
    {
		contentRect = transform_.Find("Content").GetComponent<RectTransform>();
		Canvas c = GetComponent<Canvas>();
		if(c.renderMode == RenderMode.WorldSpace)
		{
			c.worldCamera = Camera.main;
			float ratio = (float)Screen.width / Screen.height;
			float widthCal = 1334f * ratio;
			// At a 1:2 screen widthCal is 667, so the size becomes 750 x 1500; at 9:16 it is
			// 750.4, giving 750.4 x 1334.
			if(widthCal < 730)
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

	public virtual void Setup(DialogParams dialogParams)
	{

	}

	public virtual void WalkIn()
	{

	}

	public virtual void WalkOut()
	{

	}
}
