/*
 * Button that grows to 1.3 times its size over 0.2 s when pressed and returns to normal size over
 * 0.3 s when released; its pointer exit handler is empty.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace SydaTia.Game
{
    public class MyButton : Button, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler
    {
        public override void OnPointerDown(PointerEventData eventData)
        {
            transform.DOScale(Vector3.one * 1.3f, 0.2f);
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            transform.DOScale(Vector3.one, 0.3f);
        }
    }
}
