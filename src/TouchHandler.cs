/*
 * Turns pointer input on an on-screen area into player actions according to ActionType: move back,
 * move forward, or aim and fire. Pointer down stores the event and acts once. Update then repeats
 * the move or aim every frame while that stored event exists. Pointer up clears the event and
 * stops moving or, for aim, shoots toward the release point. Every action is skipped while
 * ActionPhase has no Player.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class TouchHandler : MonoBehaviour,IPointerDownHandler,IDragHandler,IPointerUpHandler
{
    public enum TouchActionType
    {
        MoveBack,
        MoveForward,
        Aim
    }
    public TouchActionType ActionType;
    
    /// <summary>
    /// This is non-null only between pointer down and pointer up, and marks a held touch; OnDrag
    /// replaces it so Update aims at the latest position.
    /// </summary>
    PointerEventData mCacheEvent;
    /// <summary>
    /// These events are static and shared by every handler; each is raised once per frame while a
    /// move area is held, and TutorialController counts its hold time from those calls.
    /// </summary>
    public static System.Action OnMoveLeft;
    public static System.Action OnMoveRight;
    public static System.Action OnAim;

      void Update()
    {
        if (mCacheEvent!=null)
        {
            switch (ActionType)
            {
                case TouchActionType.MoveBack:
                    if (ActionPhase.instance.Player !=null)
                    {
                        ActionPhase.instance.Player.OnMove(-1);
                        // Only the held-frame path raises the event; the first press in
                        // OnPointerDown does not.
                        if (OnMoveLeft != null)
                        {
                            OnMoveLeft();
                        }
                    }
                   
                    
                    break;
                case TouchActionType.MoveForward:
                    if (ActionPhase.instance.Player !=null)
                    {
                            ActionPhase.instance.Player.OnMove(1);
                            if (OnMoveRight != null)
                            {
                                OnMoveRight();
                            }
                    }
                   
                    break;
                case TouchActionType.Aim:
                    if (ActionPhase.instance.Player != null)
                        ActionPhase.instance.Player.UpdateAim(Camera.main.ScreenToWorldPoint(mCacheEvent.position));
                    break;
            }
        }
        
    }

    public void OnPointerDown(PointerEventData eventData)
     {
         mCacheEvent = eventData;
            switch (ActionType)
            {
                case TouchActionType.MoveBack:
                    if (ActionPhase.instance.Player !=null)
                        ActionPhase.instance.Player.OnMove(-1);
                    break;
                case TouchActionType.MoveForward:
                    if (ActionPhase.instance.Player !=null)
                        ActionPhase.instance.Player.OnMove(1);
                    break;
                case TouchActionType.Aim:
                    if (ActionPhase.instance.Player != null)
                        ActionPhase.instance.Player.UpdateAim(Camera.main.ScreenToWorldPoint(eventData.position));
                    break;
            }
     }

     public void OnDrag(PointerEventData eventData)
     {
         mCacheEvent = eventData;
         if (ActionType == TouchActionType.Aim)
         {
             if (ActionPhase.instance.Player != null)
             {
                 ActionPhase.instance.Player.UpdateAim(Camera.main.ScreenToWorldPoint(eventData.position));
             }
         }
     }

     public void OnPointerUp(PointerEventData eventData)
     {
         mCacheEvent = null;
         switch (ActionType)
         {
             case TouchActionType.MoveBack:
                 if (ActionPhase.instance.Player !=null)
                 {
                     ActionPhase.instance.Player.OnStopMove();
                 }
                  
                 break;
             case TouchActionType.MoveForward:
                 if (ActionPhase.instance.Player !=null)
                 {
                    ActionPhase.instance.Player.OnStopMove();
                 }
                  
                 break;
             case TouchActionType.Aim:
                 if (ActionPhase.instance.Player != null)
                 {
                     // Fires at the release position.
                     ActionPhase.instance.Player.ShootBullet(Camera.main.ScreenToWorldPoint(eventData.position));

                 }
                    
                 break;
         }
     }
}
