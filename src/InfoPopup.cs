using UnityEngine;
using UnityEngine.UI;
using VelnoLia.SimpleTween;

/// <summary>
/// A short message that fades in, stays and fades out. A newer message takes the popup over.
/// </summary>
public class InfoPopup : MonoBehaviour
{
    CanvasGroup group;
    Text text;
    int shown;

    void Awake()
    {
        group = GetComponent<CanvasGroup>();
        text = transform.Find("Text").GetComponent<Text>();
        group.alpha = 0;
        group.blocksRaycasts = false;
    }

    public void ShowMessage(string message, float seconds, float fade)
    {
        int id = ++shown;
        text.text = message;
        SimpleTweener.AddTween(() => group.alpha, x => group.alpha = x, 1f, fade).OnCompleted(() =>
        {
            if (id == shown)
            {
                SimpleTweener.AddTween(() => 1f, x => { if (id == shown) group.alpha = x; }, 0f, fade).Delay(seconds);
            }
        });
    }
}
