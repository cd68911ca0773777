/*
 * Runs the end-of-run screen. Awake caches the UI parts by fixed child paths. Show with ZoomIn
 * picks the normal or new-record panel by comparing run distance with the record, counts the
 * values up with tweens and adds the crystal bonus to PlayerPrefs when the bonus tween finishes.
 * Show also starts a rank request and hides the share controls unless the "market" pref names one
 * of two stores. Share sends JSON to the Android bridge, which answers through ShareCallback.
 * Awake must run before Show, since Show only uses the cached references.
 */
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp.ToTheFuture.Scripts;
using AssemblyCSharp.ToTheFuture.Scripts.Utility;

namespace VelnoLia.TunnelRush
{
    public class RestartMenu : MenuScreen
    {
        CanvasGroup normalScreen;
        CanvasGroup newRecordScreen;

        Text distanceText;
        Text oldRecordText;
        Text newRecordText;
        Text Bonus;
        Image BonusImg;
        Text BonusCount;
        Text Bonus1;
        Image BonusImg1;
        Text BonusCount1;
        GameObject ShareButton;
        GameObject BonusTip;
        Text BonusTipText;
        /// <summary>
        /// Local position of the tip text as laid out, captured once in Awake.
        /// </summary>
        Vector3 BonusTipTextOriPos;
        /// <summary>
        /// NormalRank
        /// </summary>
        Text NormalRankText;
        public Text NormalRankNum;
        /// <summary>
        /// BonusRank
        /// </summary>
        private Text BonusRankText;
        public Text BonusRankNum;
        protected override void Awake()
        {
            base.Awake();

            // Find returns null for a path that is missing, and GetComponent on it then throws, so
            // every path here must match the prefab hierarchy exactly.
            normalScreen = transform.Find("Panel/NormalScreen").GetComponent<CanvasGroup>();
            newRecordScreen = transform.Find("Panel/NewRecordScreen").GetComponent<CanvasGroup>();

            distanceText = transform.Find("Panel/NormalScreen/DistanceMeters").GetComponent<Text>();
            oldRecordText = transform.Find("Panel/NormalScreen/RecordMeters").GetComponent<Text>();
            newRecordText = transform.Find("Panel/NewRecordScreen/NewRecordMeters").GetComponent<Text>();
            Bonus = transform.Find("Panel/NormalScreen/Bonus").GetComponent<Text>();
            BonusImg = transform.Find("Panel/NormalScreen/BonusImg").GetComponent<Image>();
            BonusCount = transform.Find("Panel/NormalScreen/BonusCount").GetComponent<Text>();
            Bonus1 = transform.Find("Panel/NewRecordScreen/Bonus1").GetComponent<Text>();
            BonusImg1 = transform.Find("Panel/NewRecordScreen/BonusImg1").GetComponent<Image>();
            BonusCount1 = transform.Find("Panel/NewRecordScreen/BonusCount1").GetComponent<Text>();
            ShareButton = transform.Find("Panel/ShareButton").gameObject;
            // The tip sits directly under this object rather than under Panel, so hiding Panel
            // content leaves it alone.
            BonusTip = transform.Find("TBonusTip").gameObject;
            BonusTipText = transform.Find("TBonusTip/Text").GetComponent<Text>();
            BonusTipTextOriPos = BonusTipText.transform.localPosition;
            // The tip advertises the same Constants.share_bonus amount that ShareCallback grants.
            BonusTipText.text = string.Format(LanguageManager.bonus, Constants.share_bonus);
            // NormalRank
            NormalRankText = transform.Find("Panel/NormalScreen/RankText").GetComponent<Text>();
            NormalRankNum = transform.Find("Panel/NormalScreen/RankNum").GetComponent<Text>();
            // BonusRank
            BonusRankText = transform.Find("Panel/NewRecordScreen/RankText").GetComponent<Text>();
            BonusRankNum = transform.Find("Panel/NewRecordScreen/RankNum").GetComponent<Text>();
        }

        public override void Show(float fade, TransitionDirection direction, SimpleTween.Callback callback = null)
        {
            // An unset key yields the default value, which matches neither name, so the share
            // button and tip are hidden.
            string market = PlayerPrefs.GetString("market");
            if (!market.Equals("tencent") && !market.Equals("samsung"))
            {
                ShareButton.SetActive(false);
                BonusTip.SetActive(false);
            }
            // The callbacks that GetRank passes are empty, so the rank labels keep the loading
            // text set below unless something else overwrites them.
            GetRank();
            NormalRankNum.text = LanguageManager.being_geting;
            BonusRankNum.text = LanguageManager.being_geting;
            // Only a ZoomIn entry tallies and pays out; other directions just run the base
            // transition.
            if (direction == TransitionDirection.ZoomIn)
            {
                float distance = GameManager.LevelManager.TotalDistance;
                float record = GameManager.RecordDistance;
                // Crystals are paid per whole 500 units of distance, for example 1234 gives 1234 /
                // 500 = 2 steps, so 2 × 15 = 30 crystals at the default rate.
                int bonus = 15;
                // Mode index 0 takes its rate from a table indexed by switcjSJ instead of the
                // default 15.
                if (DetailView.instance.switchBoughtIndexIndex == 0)
                {
                    bonus = AssemblyCSharp.ToTheFuture.Scripts.Constants.classic_bonus_per_500ms[DetailView.instance.switcjSJ];
                }
                // Exact float equality: the new-record panel appears only when this run's distance
                // equals the stored record.
                if (distance == record)
                {
                    normalScreen.alpha = 0f;
                    newRecordScreen.alpha = 1f;

                    SimpleTween.SimpleTweener.AddTween(() => 0f, x =>
                    {
                        newRecordText.text = Mathf.CeilToInt(x).ToString() + LanguageManager.Meter;
                    }, record, 0.5f).Delay(0.2f).OnCompleted(() =>
                    {
                        KickItem(newRecordText.transform, 1.5f, 0.5f);
                    });
                    SimpleTween.SimpleTweener.AddTween(() => 0, x =>
                    {
                        BonusCount1.text = "+" + Mathf.CeilToInt(x).ToString();
                    }, bonus * ((int)record / 500), 0.5f).Delay(0.5f).OnCompleted(() =>
                    {
                        // Crystals are credited only in OnCompleted, so they are added once per
                        // finished tween, and again on every later ZoomIn Show.
                        PlayerPrefs.SetInt("crystal",
                PlayerPrefs.GetInt("crystal") + bonus * ((int)record / 500));

                        KickItem(BonusCount1.transform, 1.5f, 0.3f);
                        KickItem(BonusRankText.transform, 1.5f, 0.3f);
                        KickItem(BonusRankNum.transform, 1.5f, 0.3f);
                    });
                }
                else
                {
                    normalScreen.alpha = 1f;
                    newRecordScreen.alpha = 0f;

                    SimpleTween.SimpleTweener.AddTween(() => 0f, x =>
                    {
                        distanceText.text = Mathf.CeilToInt(x).ToString() + LanguageManager.Meter;
                    }, distance, 0.5f).Delay(0.2f).OnCompleted(() =>
                    {
                        KickItem(distanceText.transform, 1.5f, 0.3f);
                    });

                    SimpleTween.SimpleTweener.AddTween(() => 0f, x =>
                    {
                        oldRecordText.text = Mathf.CeilToInt(x).ToString() + LanguageManager.Meter;
                    }, record, 0.5f).Delay(0.5f).OnCompleted(() =>
                    {
                        KickItem(oldRecordText.transform, 1.5f, 0.3f);
                    });
                    SimpleTween.SimpleTweener.AddTween(() => 0, x =>
                    {
                        BonusCount.text = "+" + Mathf.CeilToInt(x).ToString();
                    }, bonus * ((int)distance / 500), 0.5f).Delay(0.5f).OnCompleted(() =>
                    {
                        // Same payout rule as the record branch, based on this run's distance.
                        PlayerPrefs.SetInt("crystal",
                         PlayerPrefs.GetInt("crystal") + bonus * ((int)distance / 500));
                        KickItem(BonusCount.transform, 1.5f, 0.3f);
                        KickItem(NormalRankNum.transform, 1.5f, 0.3f);
                        KickItem(NormalRankText.transform, 1.5f, 0.3f);
                    });
                }
            }
            base.Show(fade, direction, callback);
        }

        /// <summary>
        /// Tweens the scale toward amount times the scale at call time, using the EaseKick curve
        /// over time seconds.
        /// </summary>
        private void KickItem(Transform item, float amount, float time)
        {
            SimpleTween.SimpleTweener.AddTween(() => { return item.localScale; }, x => { item.localScale = x; }, amount * item.localScale, time).Ease(SimpleTween.Easing.EaseKick);
        }


        /// <summary>
        /// Shares the result through the device, which answers ShareCallback on this object.
        /// </summary>
        public void Share()
        {
            SoundManager.PlaySfx("ButtonPress");
            TencentShare share = new TencentShare();
            // The native side uses this GameObject's name and the method name in fun to send the
            // result back to ShareCallback.
            share.obj = name;
            share.fun = "ShareCallback";
            share.imgPath = System.IO.Path.Combine(Application.persistentDataPath, "share.png");
            share.title = LanguageManager.share_title;
            share.desc = LanguageManager.share_desc;
            // On any other platform nothing is captured or sent; the press only plays the sound.
            if (Application.platform == RuntimePlatform.Android)
            {
                // The engine writes the capture into the data folder on a phone.
                Application.CaptureScreenshot(System.IO.Path.GetFileName(share.imgPath));
                // The payload carries the callback target, the screenshot path, the title and the
                // description as JSON.
                BillingAndroid.Instance.Share(JsonUtility.ToJson(share));
            }
        }

        /// <summary>
        /// A ret of 0 means shared: the bonus that TBonusTip promises is granted.
        /// </summary>
        public void ShareCallback(string json)
        {
            TencentShare share = JsonUtility.FromJson<TencentShare>(json);
            // Any nonzero ret counts as not shared and grants nothing.
            if (share.ret != 0)
            {
                return;
            }
            // Each successful callback adds the bonus, so repeated successes add it again.
            PlayerPrefs.SetInt("crystal", PlayerPrefs.GetInt("crystal") + Constants.share_bonus);
            GameManager.ShowInfo(string.Format(LanguageManager.cutSuccessAndBonus, Constants.share_bonus));
        }

        /// <summary>
        /// Picks the key table by mode: index 0 uses the classic keys and 1 the creative keys, each
        /// indexed by switcjSJ. Any other index sends no request.
        /// </summary>
        private void GetRank()
        {
            if (DetailView.instance.switchBoughtIndexIndex == 0)
            {
                // The rank query is nested in UpdateNetData's callback, so it runs only after that
                // update reports back.
                BmobManager.UpdateNetData(() =>
                {
                    BmobManager.GetRank(AssemblyCSharp.ToTheFuture.Scripts.Constants.classic_bmob_keys[DetailView.instance.switcjSJ], 0, () =>
                    {
                    });
                });
            } else if (DetailView.instance.switchBoughtIndexIndex == 1)
            {
                BmobManager.UpdateNetData(() =>
                {
                    BmobManager.GetRank(AssemblyCSharp.ToTheFuture.Scripts.Constants.creative_bmob_keys[DetailView.instance.switcjSJ], 0, () =>
                    {
                    });
                });
            }

        }
    }
}
