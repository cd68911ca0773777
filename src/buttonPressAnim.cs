/*
 * Gives a UI element press feedback: it shrinks to 90% on pointer down, then on release overshoots
 * to 120% and settles back to the scale captured in Awake.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class buttonPressAnim : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    Vector3 oriScale;
    void Awake()
    {
        oriScale = transform.localScale;
    }

    //按下的效果
    public void OnPointerDown(PointerEventData eventData)
    {
        // SetUpdate(true) runs these tweens on unscaled time, so they still play while the game is
        // paused.
        transform.DOScale(0.9f * oriScale, 0.20f).SetUpdate(true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.DOScale(1.2f * oriScale, 0.15f).SetUpdate(true).OnComplete(() =>
        {
            transform.DOScale(oriScale, 0.05f).SetUpdate(true);
        });
    }
}
