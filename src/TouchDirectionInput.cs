/*
 * One direction button of a touch pad: pressing it calls parent.Move with its Direction and
 * releasing calls parent.Stop, so the pad can track which directions are held.
 */
using UnityEngine;

public class TouchDirectionInput : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerUpHandler
{
    public TouchDirectionPad parent;
    public DirectionInput Direction;

    #region IPointerDownHandler implementation
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        parent.Move(Direction);
    }
    #endregion

    #region IPointerUpHandler implementation
    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        parent.Stop(Direction);
    }
    #endregion
}
