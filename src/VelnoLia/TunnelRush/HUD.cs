/*
 * Shows the in-run heads-up display: distance, speed and the crystal count, plus steering arrows
 * on touch devices. Awake caches the panels and texts and hides the whole group with alpha 0.
 * After that, Update rewrites the readouts every frame. Show and Hide use SimpleTweener to slide
 * the two panels in from or out to an 80-unit offset while fading the group. OnNewRecord and addSJ
 * are hooks for the game to call. addSJ acts only while the game state is Playing.
 */
using VelnoLia.SimpleTween;
using UnityEngine;
using UnityEngine.UI;

namespace VelnoLia.TunnelRush
{
    public class HUD : MonoBehaviour
    {

        private CanvasGroup canvasGroup;
        private Text distanceText;
        private Text speedText;

        private Text goldBGText;

        private RectTransform distancePanel;
        private RectTransform speedPanel;
        private RectTransform leftArrow;
        private RectTransform rightArrow;
        [Tooltip("Time in seconds to show the Arrow images for at the start")]
        public float showArrowsTime = 2;

        void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
            distancePanel = transform.Find("DistancePanel").GetComponent<RectTransform>();
            speedPanel = transform.Find("SpeedPanel").GetComponent<RectTransform>();
            distanceText = distancePanel.Find("Distance").GetComponent<Text>();
            speedText = speedPanel.Find("Speed").GetComponent<Text>();
            leftArrow = transform.Find("LeftArrow").GetComponent<RectTransform>();
            rightArrow = transform.Find("RightArrow").GetComponent<RectTransform>();
            goldBGText = transform.Find("DistancePanel/GoldBG/GoldText").GetComponent<Text>();
            // The HUD stays invisible until Show fades the alpha up to 1.
            canvasGroup.alpha = 0;

        }

        void Update()
        {
            // Both readouts use one decimal place, so a distance of 12.345 shows as "12.3"
            // followed by the localized unit.
            distanceText.text = string.Format("{0:0.0}" + LanguageManager.Meter, GameManager.LevelManager.TotalDistance);
            speedText.text = string.Format("{0:0.0}" + LanguageManager.MeterPerSecond, GameManager.Player.Speed);

            // The text is reassigned only when the stored crystal count differs, which avoids
            // setting the same string every frame.
            if (PlayerPrefs.GetInt("crystal").ToString() != goldBGText.text)
            {
                goldBGText.text = PlayerPrefs.GetInt("crystal").ToString();
            }
        }

        public void Show()
        {
            var distRect = distancePanel.GetComponent<RectTransform>();
            var spdRect = speedPanel.GetComponent<RectTransform>();
            // The start values are fixed, so the panels always slide from x = -80 and x = 80 to
            // their anchored spot, whatever their current position.
            SimpleTweener.AddTween(() => new Vector2(-80, 0), (x) => distRect.anchoredPosition = x, Vector2.zero, 0.5f);
            SimpleTweener.AddTween(() => new Vector2(80, 0), (x) => spdRect.anchoredPosition = x, Vector2.zero, 0.5f);
            SimpleTweener.AddTween(() => canvasGroup.alpha, (x) => canvasGroup.alpha = x, 1.0f, 0.5f);

            /* 更新道具UI */
            BagView.instance.refreshUI();
            /* 更新语音控制按钮 */
            transform.Find("voiceControl").GetComponent<voiceControl>().refreshUI();

            // Arrows animate only on a mobile platform when the player uses touch input.
            if (Application.isMobilePlatform && GameManager.Player.inputMode == PlayerControl.MobileInputMode.Touch)
            {
                // After a 0.3 s delay, each arrow slides from the centre (x = 0) out to x = 150 or
                // x = -150 at height 180.
                SimpleTweener.AddTween(() => new Vector2(0, 180), (x) => leftArrow.anchoredPosition = x, new Vector2(150, 180), 0.5f).Delay(0.3f);
                SimpleTweener.AddTween(() => new Vector2(0, 180), (x) => rightArrow.anchoredPosition = x, new Vector2(-150, 180), 0.5f).Delay(0.3f);

                var leftArrowImage = leftArrow.GetComponent<Image>();
                var rightArrowImage = rightArrow.GetComponent<Image>();
                // Resetting to white undoes the clear colour left by an earlier Show, so the
                // arrows can be seen again.
                leftArrowImage.color = Color.white;
                rightArrowImage.color = Color.white;

                // After showArrowsTime seconds (default 2), each arrow grows from scale 1 to 2
                // while fading to clear over 0.6 s.
                SimpleTweener.AddTween(() => Vector3.one, (x) => leftArrow.localScale = x, 2f * Vector3.one, 0.6f).Delay(showArrowsTime);
                SimpleTweener.AddTween(() => Vector3.one, (x) => rightArrow.localScale = x, 2f * Vector3.one, 0.6f).Delay(showArrowsTime);

                SimpleTweener.AddTween(() => leftArrowImage.color, (x) => leftArrowImage.color = x, Color.clear, 0.6f).Delay(showArrowsTime);
                SimpleTweener.AddTween(() => rightArrowImage.color, (x) => rightArrowImage.color = x, Color.clear, 0.6f).Delay(showArrowsTime);
            }
            else
            {
                // The arrows are only shown on mobile with tap steering.
                leftArrow.gameObject.SetActive(false);
                rightArrow.gameObject.SetActive(false);
            }
        }

        public void Hide()
        {
            var distRect = distancePanel.GetComponent<RectTransform>();
            var spdRect = speedPanel.GetComponent<RectTransform>();
            // EaseIn makes the panels and alpha speed up as they leave, the reverse of Show.
            SimpleTweener.AddTween(() => Vector2.zero, (x) => distRect.anchoredPosition = x, new Vector2(-80, 0), 0.5f).Ease(Easing.EaseIn);
            SimpleTweener.AddTween(() => Vector2.zero, (x) => spdRect.anchoredPosition = x, new Vector2(80, 0), 0.5f).Ease(Easing.EaseIn);
            SimpleTweener.AddTween(() => canvasGroup.alpha, (x) => canvasGroup.alpha = x, 0.0f, 0.5f).Ease(Easing.EaseIn);
        }

        public void OnNewRecord()
        {
            var distRect = distanceText.GetComponent<RectTransform>();
            // The distance text tweens from its current scale toward 1.5 with the EaseKick curve.
            SimpleTweener.AddTween(() => distRect.localScale, (x) => distRect.localScale = x, 1.5f * Vector3.one, 0.5f).Ease(Easing.EaseKick);
        }

        public void addSJ()
        {
            // Outside the Playing state the call is ignored, so ShopMenu.addSJ is never reached
            // from a paused or menu state.
            if (GameManager.CurrentState == GameManager.GameState.Playing)
            {
                ShopMenu.instance.addSJ();
            }
        }
    }
}
