/*
 * Base class for in-game buttons. It shrinks to 0.9 while pressed, springs back on release, and on
 * click forwards its inspector-set event name to IngameManager.EventHandle.
 */
using DG.Tweening;
using UnityEngine;

public class InGameBaseButton : CachedMonoBehaviour
{
    [SerializeField] private string evetnName;

    public virtual void _OnMouseDown()
    {
        transform_.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.1f);
    }
    public virtual void _OnMouseUp()
    {
        transform_.DOScale(Vector3.one, 0.1f);
    }

    public virtual void _OnMouseClick()
    {
        IngameManager.I.EventHandle(evetnName);
    }
}
