/*
 * Popup that offers to buy a ball item during play. Awake records the scale and hides the popup
 * with alpha 0 and scale 0. Show fills the text and pops it in, BuyBall passes the matching
 * product id to GameManager, and Hide reverses the animation. SetUpdate(true) makes every tween
 * run on unscaled time, so they still play while the game is paused.
 */
using VelnoLia;
using VelnoLia.TunnelRush;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class OnGameBoughtView : MonoBehaviour
{
    public static OnGameBoughtView instance;
    Text des;
    Vector3 OriScale;
    /// <summary>
    /// Set by Show, so Show must run before BuyBall.
    /// </summary>
    int ItemIndex = -1;
    void Awake() {
        instance = this;
        des = this.transform.Find("des").GetComponent<Text>();
        OriScale = this.transform.localScale;
        GetComponent<CanvasGroup>().alpha = 0;
        this.transform.localScale = Vector3.zero;
    }

    public void Show(int index) {
        ItemIndex = index;
        // Always quotes product_android_prices[13], whatever the index, then appends the ball's
        // name.
        des.text = string.Format(LanguageManager.ongame_bought_tip, AssemblyCSharp.ToTheFuture.Scripts.Constants.product_android_prices[13]) + LanguageManager.ball_names[index];
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        GetComponent<CanvasGroup>().DOFade(1f, 0.3f).SetUpdate(true);
        // Overshoots to 1.1 times the original scale in 0.3 s, then settles back in 0.1 s.
        transform.DOScale(1.1f * OriScale, 0.3f).SetUpdate(true).OnComplete(() => {
            transform.DOScale(OriScale, 0.1f).SetUpdate(true);
        });
    }

    public void BuyBall() {
        // Ball index maps to product_ids[index + 9]; for example, ball 2 uses product id index 11.
        GameObject.Find("GameManager").GetComponent<GameManager>().OnContinuePayCrystal(AssemblyCSharp.ToTheFuture.Scripts.Constants.product_ids[ItemIndex + 9]);
    }

    public void Hide() {
        SoundManager.PlaySfx("ButtonPress");
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        GetComponent<CanvasGroup>().DOFade(0, 0.3f).SetUpdate(true);
        // Grows to 1.1 times in 0.1 s and then shrinks to zero in 0.3 s, while the alpha fades
        // over 0.3 s.
        transform.DOScale(1.1f * OriScale, 0.1f).SetUpdate(true).OnComplete(()=>{
            transform.DOScale(Vector3.zero, 0.3f).SetUpdate(true);
        });
    }
}
