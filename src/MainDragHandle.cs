/*
 * Turns pointer input on the fruit field into clicks and drags. A press records the button or
 * fruit slot under the cursor. A drag lifts a fruit into a floating icon that follows the mouse
 * every frame. The drop point decides whether the fruit goes to the blender or trash, moves to an
 * empty slot, fuses with an equal fruit or swaps places. canStartDrag acts as a lock: it is
 * cleared when a drag starts and set again only when the drop's handling or animation finishes.
 * canHandleEvent is set by SettupView and cleared by ResetDrag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class MainDragHandle : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler , IPointerDownHandler, IPointerUpHandler 
{
    [SerializeField] LayerMask fruitMask;
    Camera mainCam_;

    /// <summary>
    /// Camera.main is fetched lazily and fetched again only if the stored reference is null or
    /// destroyed.
    /// </summary>
    Camera mainCam
    {
        get
        {
            if(mainCam_ == null)
            {
                 mainCam_ = Camera.main;
            }
            return mainCam_;
        }        
    }  

    #region DRAG_HANDLE    
    /// <summary>
    /// True only while a fruit icon is being carried; Update and OnEndDrag depend on it.
    /// </summary>
    private bool moveDrag;
    private bool canStartDrag;    
    Vector2 clickPoint;
    /// <summary>
    /// The slot under the pointer, set by a press or a drag start, cleared once that press or drop
    /// is resolved.
    /// </summary>
    FruitSlot dragItem;
    FruitIcon dragIcon;
    InGameBaseButton clickBtn;
    private bool canHandleEvent; 
    #endregion

    public void SettupView()
    {
        canHandleEvent = true;
        canStartDrag = true;
    }

    void Update()
    {
        if (moveDrag)
        {
            // The implicit Vector2 conversion drops the depth that ScreenToWorldPoint returns.
            Vector2 point = mainCam.ScreenToWorldPoint(Input.mousePosition);
            dragIcon.transform_.position = point.ToVector3();
            FruitFieldManager.I.OnMoveDrag(dragItem,point);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!canHandleEvent) return;
        if (!canStartDrag) return;
        // Locks new drags immediately; each branch of OnEndDrag, directly or in a tween callback,
        // sets it back.
        canStartDrag = false;
        moveDrag = false;
        Vector2 point = mainCam.ScreenToWorldPoint(Input.mousePosition);
        // A zero-direction, zero-length ray acts as a point query for the fruitMask collider under
        // the cursor.
        RaycastHit2D result = Physics2D.Raycast(point, Vector2.zero, 0, fruitMask);
        if (result)
        {
            dragItem = result.collider.GetComponent<FruitSlot>();
            // Only a draggable slot starts a carry; otherwise moveDrag stays false and OnEndDrag
            // just releases the lock.
            if (dragItem != null && dragItem.CanDrag())
            {  
                moveDrag = true;
                dragItem.OnSelectDragFruit();
                FruitFieldManager.I.blenderHandle.OpenBlender();

                dragIcon = EffectManager.I.SpawmFruitIcon();
                dragIcon.fruitSpr.sprite = dragItem.FRUIT_BASE_SPR.sprite;
                dragIcon.stampSpr.sprite = dragItem.FRUIT_BASE_STAMP_SPR.sprite;
            }
        }
    }

    /// <summary>
    /// Kept empty; the icon follows the pointer in Update instead.
    /// </summary>
    public void OnDrag(PointerEventData data)
    {

    }

    /// <summary>
    /// Resolves the drop by raycasting at the release point. The blender stays open only when the
    /// fruit lands on it. A drop on its own slot, on a slot that refuses switching, on an untagged
    /// collider or on nothing sends the fruit home.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (moveDrag)
        {
            bool openBlender = false;
            FruitFieldManager.I.EndMoveDrag();
            Vector2 point = mainCam.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D result = Physics2D.Raycast(point, Vector2.zero, 0, fruitMask);

            if (result)
            {
                if (result.collider.CompareTag("BLENDER"))
                {
                    openBlender = true;
                    DragToBlender();             
                }
                else if (result.collider.CompareTag("TRASH"))
                {
                    DragToTrash();
                }
                else if (result.collider.CompareTag("FRUIT"))
                {
                    FruitSlot targetItem = result.collider.GetComponent<FruitSlot>();
                    if (targetItem != null)
                    {
                        if (targetItem.slotIndex == dragItem.slotIndex)
                        {
                            ResetPosition();
                        }
                        else {
                                if (targetItem.CanSwitchPos())
                                {
                                    // A negative fruit_lv is handled as an empty target, so the
                                    // fruit moves there. An equal level fuses, and any other level
                                    // swaps.
                                    if (targetItem.slotData.fruit_lv < 0)
                                    {
                                        ReplacePosition(targetItem);
                                    }
                                    else if (targetItem.slotData.fruit_lv == dragItem.slotData.fruit_lv)
                                    {
                                        FuseFruit(targetItem);
                                    }
                                    else
                                    {
                                        OnSwitchPostion(targetItem);
                                    }
                                }
                                else
                                {
                                    ResetPosition();
                                }
                            }
                    }
                    else {
                        ResetPosition();
                        
                        }
                }
                else
                {
                    ResetPosition();
                }
            }
            else
            {
                ResetPosition();  
            }
            
            if (!openBlender)
            {
                FruitFieldManager.I.blenderHandle.CloseBlender();
            }
        }
        else
        {
            // No carry started, so nothing animates; the pressed slot and the lock are released at
            // once.
            dragItem = null;
            canStartDrag = true;
        }        
        moveDrag = false;
    }

    /// <summary>
    /// No animation follows, so the icon is removed and the lock released at once; income per
    /// second is recalculated after the slot is handled.
    /// </summary>
    void DragToBlender()
    {
        FruitFieldManager.I.blenderHandle.DragToBlender(dragItem.slotData);
        EffectManager.I.DespawmFX(dragIcon.transform_);
        dragItem.OnDragToBlender();
        IngameManager.I.UpdateMoneyPerSecond();
        dragItem = null;
        canStartDrag = true;
    }

    void DragToTrash()
    {
        dragItem.OnDragToTrash();
        dragItem = null;
        IngameManager.I.UpdateMoney();
        EffectManager.I.DespawmFX(dragIcon.transform_);
        canStartDrag = true;
    }

    /// <summary>
    /// The data moves before the 0.15 s fly-in, with the target taking the level and the source
    /// emptied. The lock is released only in the completion callback.
    /// </summary>
    void ReplacePosition(FruitSlot replaceItem)
    {
        replaceItem.SetSlotFruit(dragItem.slotData.fruit_lv);
        dragItem.SetSlotEmpty();
        dragItem = null;
        dragIcon.transform_.DOMove(replaceItem.fruit_trans.position, 0.15f).OnComplete(() =>
        {
            EffectManager.I.DespawmFX(dragIcon.transform_);
            replaceItem.OnEndDragFruit();
            canStartDrag = true;
        });
    }

    void OnSwitchPostion(FruitSlot switchItem)
    {
        // The target's level is read before DoSwitch overwrites it.
        int targetFruitLv = switchItem.slotData.fruit_lv;
        switchItem.DoSwitch(dragItem.slotData.fruit_lv);
        dragItem.DoSwitch(targetFruitLv);
        //target animtion
        FruitIcon targetIcon = EffectManager.I.SpawmFruitIcon();
        targetIcon.fruitSpr.sprite = switchItem.FRUIT_BASE_SPR.sprite;
        targetIcon.stampSpr.sprite = switchItem.FRUIT_BASE_STAMP_SPR.sprite;
        targetIcon.transform_.position = dragIcon.transform_.position;
        targetIcon.transform_.DOPunchScale(new Vector3(1.2f, 1.2f, 1.2f), 0.1f, 2);
        targetIcon.transform_.DOMove(switchItem.fruit_trans.position, 0.15f).OnComplete(() =>
        {
            EffectManager.I.DespawmFX(targetIcon.transform_);
            switchItem.OnEndDragFruit();
        });
        //drag animtion
        dragIcon.transform_.DOPunchScale(new Vector3(1.2f, 1.2f, 1.2f), 0.1f, 2);
        dragIcon.transform_.DOMove(dragItem.fruit_trans.position, 0.15f).OnComplete(() =>
         {
             EffectManager.I.DespawmFX(dragIcon.transform_);
             dragItem.OnEndDragFruit();
             dragItem = null;
             canStartDrag = true;
         });
    }

    /// <summary>
    /// The lock is released before the effect starts, so input resumes while the merge effect
    /// plays. DoMergFX reads the slot's level after FuseFruit has run.
    /// </summary>
    void FuseFruit(FruitSlot fuseItem)
    {
        EffectManager.I.DespawmFX(dragIcon.transform_);
        fuseItem.FuseFruit();
        dragItem.SetSlotEmpty();
        dragItem = null;        
        canStartDrag = true;
        StartCoroutine(DoMergFX(fuseItem));        
    }

    /// <summary>
    /// When CheckUnlockFruit is true for the new level, the unlock screen opens instead, and it
    /// starts the effect itself on close. Otherwise it waits one frame, starts the effect, and ends
    /// it after one second.
    /// </summary>
    IEnumerator DoMergFX(FruitSlot fuseItem)
    {
        if(DataManager.I.CheckUnlockFruit(fuseItem.slotData.fruit_lv))
        {
            UnlockViewParams viewParams = new UnlockViewParams(fuseItem);
            ViewManager.SwitchView(ViewIndex.UnlockView, viewParams);
        }
        else
        {
            yield return null;
            fuseItem.StartFuseFruitFX();
            yield return new WaitForSeconds(1f); 
            fuseItem.EndFuseFruitFX();
        }
    }

    /// <summary>
    /// Flies the icon back to its source slot over 0.15 s; the slot and the lock are released only
    /// when the tween completes.
    /// </summary>
    void ResetPosition()
    {
        dragIcon.transform_.DOMove(dragItem.fruit_trans.position, 0.15f).OnComplete(() =>
        {
            EffectManager.I.DespawmFX(dragIcon.transform_);
            dragItem.OnEndDragFruit();
            dragItem = null;
            canStartDrag = true;
        });
    }    

    #region POINTER_HANDLE
    /// <summary>
    /// Ignored while a drop holds the lock. A BUTTON gets its mouse-down; a FRUIT only records the
    /// slot, so a release without a drag counts as a click.
    /// </summary>
    public void OnPointerDown(PointerEventData pointerEventData)
    {
        if (!canHandleEvent) return;
        if (!canStartDrag) return;
        Vector2 point = mainCam.ScreenToWorldPoint(Input.mousePosition);
        RaycastHit2D result = Physics2D.Raycast(point, Vector2.zero, 0, fruitMask);
        if (result)
        {
            if (result.collider.CompareTag("BUTTON"))
            {
                clickBtn = result.collider.GetComponent<InGameBaseButton>();
                clickBtn._OnMouseDown();
            }
            else if (result.collider.CompareTag("FRUIT"))
            {
                dragItem = result.collider.GetComponent<FruitSlot>();               
            }
        }
    }

    /// <summary>
    /// Unity sends pointer-up before end-drag, so after a real drag canStartDrag is still false
    /// here and no click fires; the button's mouse-up is delivered in either case.
    /// </summary>
    public void OnPointerUp(PointerEventData pointerEventData)
    {
        if (clickBtn != null)
        {
            clickBtn._OnMouseUp();
        }
        if (canStartDrag)
        {
            if (clickBtn != null)
            {
                clickBtn._OnMouseClick();
            }
            else
            {
                if (dragItem != null)
                {
                    dragItem.OnClickSlot();
                    dragItem = null;
                }
            }            
        }
        
        if (clickBtn != null)
        {
            clickBtn = null;
        }
    }
    #endregion
    /// <summary>
    /// Called when the view is left: it blocks new input and undoes a carry, icon, slot or pressed
    /// button left midway. canStartDrag is not touched; SettupView restores it on the next show.
    /// </summary>
    public void ResetDrag()
    {
        canHandleEvent = false;
        if (moveDrag)
        {
            FruitFieldManager.I.EndMoveDrag();
            FruitFieldManager.I.blenderHandle.CloseBlender();
            moveDrag = false;
        }
        if (dragIcon != null && dragIcon.gameObject.activeSelf)
        {
            EffectManager.I.DespawmFX(dragIcon.transform_);
        }

        if (dragItem != null)
        {
            dragItem.OnEndDragFruit();
            dragItem = null;
        }

        if (clickBtn != null)
        {
            clickBtn._OnMouseUp();
            clickBtn = null;
        }
    }
}
