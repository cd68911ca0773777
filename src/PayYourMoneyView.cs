/*
 * Animates a popup panel in and out with DOTween scale and fade tweens, and shows the PlayerPrefs
 * "crystal" integer in its count label. Awake records the resting scales and collapses the panel,
 * and Show and Hide rely on both; openFlag records which of the two was called last.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using VelnoLia;
using AssemblyCSharp.ToTheFuture.Scripts;

public class PayYourMoneyView : MonoBehaviour {

    public static PayYourMoneyView instance;

    private Vector3 oriScale;

    private Vector3 sjCountOriScale;

    private Text sjCount;

    public bool openFlag;

    void Awake()
    {
        instance = this;
        // The resting scale is saved before it is zeroed, because Show tweens back to it.
        oriScale = transform.localScale;
        transform.localScale = Vector3.zero;
        GetComponent<CanvasGroup>().alpha = 0;
        sjCount = transform.Find("Panel/GoldBG/Text").GetComponent<Text>();
        sjCountOriScale = sjCount.transform.localScale;
    }

    public void Show()
    {
        refreshUI();
        // SetUpdate(true) puts each tween on unscaled time, so the animation still plays when
        // Time.timeScale is 0.
        sjCount.transform.DOScale(1.1f * sjCountOriScale, 0.1f).SetUpdate(true).OnComplete(() =>
        {
            sjCount.transform.DOScale(sjCountOriScale, 0.1f).SetUpdate(true);
        });
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        GetComponent<CanvasGroup>().DOFade(1, 0.4f).SetUpdate(true);
        transform.DOScale(1.1f * oriScale, 0.4f).SetUpdate(true).OnComplete(() =>
        {
            transform.DOScale(oriScale, 0.1f).SetUpdate(true);
        });
        openFlag = true;
    }

    public void Hide()
    {
        // Raycasts are cut at once, so the panel takes no clicks during its 0.5s
        // overshoot-and-shrink.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        GetComponent<CanvasGroup>().DOFade(0, 0.4f).SetUpdate(true);
        transform.DOScale(1.1f * oriScale, 0.1f).SetUpdate(true).OnComplete(() =>
        {
            transform.DOScale(Vector3.zero, 0.4f).SetUpdate(true);
        });
        openFlag = false;
        DetailView.instance.openFlag = false;
    }

    public void refreshUI()
    {
        sjCount.text = PlayerPrefs.GetInt("crystal").ToString();
    }

}
