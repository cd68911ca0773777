/*
 * Runs a first-recharge offer popup. Update polls PlayerPrefs until a non-empty market value other
 * than "telecom" is stored, then calls CheckIfBought exactly once. If the offer was bought,
 * CheckIfBought destroys the offer button and this object and may show the login bonus. Otherwise
 * it queues Show one second later through dgWaitTime. Show and Hide tween a dimmed background and
 * an inner panel, and FirstOpen makes the Hide after that automatic Show hand off to the login
 * bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using VelnoLia.TunnelRush;
using System;
using VelnoLia;
using AssemblyCSharp.ToTheFuture.Scripts;

public class FirstPayView : MonoBehaviour
{

    public static FirstPayView instance;

    /// <summary>
    /// Inner panel that scales in and out; the CanvasGroup and Image on this object form the dimmed
    /// background.
    /// </summary>
    private CanvasGroup FirstPayViewPanel;

    private Vector3 FirstPayViewPanelOriScale;

    private bool FlagOpen = false;
    private bool OriReady = false;//是否已检查过加强大礼包的购买状态
    /// <summary>
    /// Set only when CheckIfBought schedules the automatic Show, and cleared by the first Hide
    /// after it.
    /// </summary>
    private bool FirstOpen = false;

    void Awake()
    {
        instance = this;
        FirstPayViewPanel = transform.Find("FirstPayViewPanel").GetComponent<CanvasGroup>();
        FirstPayViewPanelOriScale = FirstPayViewPanel.transform.localScale;
        FirstPayViewPanel.transform.localScale = Vector3.zero;
    }

    void Start()
    {
    }
    void Update() {
        // Read every frame until the one-time check has run; OriReady then stops the check from
        // running again.
        string market = PlayerPrefs.GetString("market");
        //1、加强版第一部分弹窗是否购买过
        if (!market.Equals(string.Empty) && !market.Equals("telecom") && !OriReady) {
            CheckIfBought();
            OriReady = true;
        }
    }
    /// <summary>刷新UI初始状态 判断弹窗界面</summary>
    public void CheckIfBought()
    {
        //当加强大礼包被购买
        if (PlayerPrefs.GetInt("first_recharge", 0) == 1)
        {
            //删掉加强版按钮 UI 将相应的大礼包弹窗关闭
            DestroyImmediate(GameObject.Find("FirstPayButton"));
            // Destroys this object at once; the rest of this method still runs and can show the
            // login bonus.
            DestroyImmediate(gameObject);
            if (TodayLoginBonusView.instance.CheckWhetherCanGetBonus()) {
                //展示今日登陆礼包
                TodayLoginBonusView.instance.Show();
            }
        }
        else 
        {
            //没有被购买
            FirstOpen = true;
            //需要一段等待时间
            dgWaitTime.instance.waitToDo(1f, () => {
                Show();
            });
        }
    }
    public void Show()
    {
        SoundManager.PlaySfx("ButtonPress");
        if (!FlagOpen)
        {
            //开启弹窗时 背景区域可见 可以接受点击响应事件 背景渐显 完成后标记为打开状态
            GetComponent<CanvasGroup>().alpha = 1;
            GetComponent<CanvasGroup>().blocksRaycasts = true;
            // FlagOpen turns true only after the 0.4 s fade ends. A Hide called before then does
            // nothing.
            GetComponent<Image>().DOFade(0.6f, 0.4f).OnComplete(() =>
            {
                FlagOpen = true;
            });

            FirstPayViewPanel.transform.DOScale(1.1f * FirstPayViewPanelOriScale, 0.3f).OnComplete(() =>
            {
                FirstPayViewPanel.transform.DOScale(FirstPayViewPanelOriScale, 0.1f);
            });
        }
    }

    public void Hide()
    {
        SoundManager.PlaySfx("ButtonPress");
        if (FlagOpen)
        {
            GetComponent<Image>().DOFade(0f, 0.4f).OnComplete(() =>
            {
            //关闭弹窗 将弹窗界面隐藏 取消背景区域点击 区域不可见 为关闭状态
                GetComponent<CanvasGroup>().alpha = 0;
                GetComponent<CanvasGroup>().blocksRaycasts = false;
                FlagOpen = false;
            });

            // The panel overshoots to 110% in 0.1 s and then shrinks to zero in 0.3 s; the
            // login-bonus handoff waits for both.
            FirstPayViewPanel.transform.DOScale(1.1f * FirstPayViewPanelOriScale, 0.1f).OnComplete(() =>
            {
                FirstPayViewPanel.transform.DOScale(Vector3.zero, 0.3f).OnComplete(() =>
                {
                    if (FirstOpen) {
                        //展示加强弹窗后 且没有购买
                        if (TodayLoginBonusView.instance.CheckWhetherCanGetBonus())
                        {
                            //可能获取弹窗奖励 展示弹窗奖励界面
                            TodayLoginBonusView.instance.Show();
                        }
                        //将此次打开界面标记为false
                        FirstOpen = false;
                    }
                });
            });
        }
    }

    public void Buy()
    {
        // Passes the product id at position 5 to GameManager's purchase call.
        GameObject.Find("GameManager").GetComponent<GameManager>().OnContinuePayCrystal(Constants.product_ids[5]);
    }

    public void Exit()
    {
        
    }
}
