/*
 * Runs a popup that pops in and shrinks out, with a label showing the stored "crystal" count,
 * which reads 0 when the key is absent. Show must follow Awake, which caches the label and both
 * resting scales.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using VelnoLia;
using AssemblyCSharp.ToTheFuture.Scripts;

public class SimpleBuyBallView : MonoBehaviour {

    public static SimpleBuyBallView instance;

    private Vector3 oriScale;

    private Vector3 sjCountOriScale;

    private Text sjCount;

    public bool openFlag;

    void Awake()
    {
        instance = this;
        oriScale = transform.localScale;
        // Zero scale and zero alpha keep the panel invisible until Show is called.
        transform.localScale = Vector3.zero;
        GetComponent<CanvasGroup>().alpha = 0;
        sjCount = transform.Find("Panel/GoldBG/Text").GetComponent<Text>();
        sjCountOriScale = sjCount.transform.localScale;
    }

    public void Show()
    {
        refreshUI();
        sjCount.transform.DOScale(1.1f * sjCountOriScale, 0.1f).SetUpdate(true).OnComplete(() =>
        {
            sjCount.transform.DOScale(sjCountOriScale, 0.1f).SetUpdate(true);
        });
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        GetComponent<CanvasGroup>().DOFade(1, 0.4f).SetUpdate(true);
        // The panel grows to 1.1x over 0.4s alongside the fade, then settles to its resting scale
        // over 0.1s, about 0.5s in all.
        transform.DOScale(1.1f * oriScale, 0.4f).SetUpdate(true).OnComplete(() =>
        {
            transform.DOScale(oriScale, 0.1f).SetUpdate(true);
        });
        openFlag = true;
    }

    public void Hide()
    {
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
