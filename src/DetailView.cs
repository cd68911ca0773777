/*
 * Fills one reusable detail popup with a title, a description and a confirm-button label for the
 * entry picked on one of five tabs, chosen by targetS: 0 balls, 1 crystals, 2 levels, 3 sky skins
 * and 4 tunnel skins. It then animates the popup in, and Hide animates it out and can run a
 * callback afterwards. Awake caches the three Text objects and the open scale, then collapses the
 * popup, so Show must come after Awake. Show leaves the selection in the public fields
 * switchBoughtIndex, switchBoughtIndexIndex, switcjSJ and ownOrNot for other code to read once the
 * button is pressed. setCanUseButton shows or hides the confirm button's text, Button and Image
 * together.
 */
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp.ToTheFuture.Scripts;
using System;
using DG.Tweening;
using VelnoLia;

/// <summary>商品、关卡、皮肤详情显示界面</summary>
public class DetailView : MonoBehaviour
{
    //DetailV用于显示商品的名称和相关信息
    //显示第一栏内容：名称栏
    public static DetailView instance;
    //Text G对象（商品名称）  
    private Text oname;
    //Text D对象（相关信息提示）
    private Text des;
    //第二栏
    //第二栏内容：确认按钮文字
    private Text consureText;

    /// <summary>
    /// Scale the popup has in the scene, captured in Awake; Show and Hide tween relative to it.
    /// </summary>
    private Vector3 oriScale;
    /// <summary>
    /// Show sets this and Hide clears it the moment they are called, not when their tweens finish.
    /// </summary>
    public bool openFlag = false;
    public int switchBoughtIndex;
    public int switchBoughtIndexIndex; 
    /// <summary>
    /// Set to index for targetS 1 to 4; on the ball tab (0) it keeps whatever value it had before.
    /// </summary>
    public int switcjSJ;
    /// <summary>
    /// Written only on the two skin tabs (3 and 4); the other tabs leave the previous value in
    /// place.
    /// </summary>
    public bool ownOrNot;

    void Awake()
    {
        instance = this;
        oriScale = transform.localScale;
        // The popup starts invisible at zero scale and zero alpha until Show tweens it back.
        transform.localScale = Vector3.zero;
        GetComponent<CanvasGroup>().alpha = 0;
        oname = transform.Find("oname").GetComponent<Text>();
        des = transform.Find("des").GetComponent<Text>();
        // The confirm button is the parent of this text, so setCanUseButton reaches the Button and
        // Image through consureText.transform.parent.
        consureText = transform.Find("SureGet/Text").GetComponent<Text>();
    }

    /// <summary>
    /// index must lie inside the arrays of the chosen tab, or the lookups throw
    /// IndexOutOfRangeException. A targetS outside 0 to 4 changes no text but still opens the
    /// popup.
    /// </summary>
    public void Show(int index,int targetS=0,int targetSS=0)//index:当前界面所选项的索引；targetS：选择的界面（0是球类）；targetSS：关卡模式
    {
        string LA_GO = LanguageManager.Go;
        string unlock = LanguageManager.unlock;
        string bool_cost = LanguageManager.bool_cost;
        string crystal_name = LanguageManager.crystal_name;
        string ticket = LanguageManager.ticket;
        string Buy = LanguageManager.Buy;
        string PurchaseConfirm = LanguageManager.PurchaseConfirm;
        string CanUse = LanguageManager.CanUse;

        switchBoughtIndex = targetS;//界面拦索引（0是球类）
        switchBoughtIndexIndex = targetSS;
        if (targetS==1) {
            switcjSJ = index;
        }
        if (targetS == 0)//球类：
        {
            oname.text = Buy + " " +LanguageManager.ball_names[index];//显示名称
            des.text = LanguageManager.ball_descs[index];//显示描述
            // The ball and crystal tabs always show an enabled confirm button with the purchase
            // text; they don't check ownership here.
            setCanUseButton(true, PurchaseConfirm);//确认购买按钮
        }
        else if(targetS == 1)//水晶类
        {
            oname.text = Buy + " " + LanguageManager.crystal_names[index];
            // Crystal entries add the shared crystal_role line under their own description.
            des.text = LanguageManager.crystal_descs[index] + "\n" + LanguageManager.crystal_role;
            setCanUseButton(true, PurchaseConfirm);
        }
        else if(targetS == 2)//模式选择类
        {
            // The label starts as the Go text; the classic and creative branches replace it with
            // the unlock text when the level is still locked.
            setCanUseButton(true, LA_GO);
            switcjSJ = index;
            // One-hot flags taken from targetSS; for example targetSS = 1 gives {0,1,0}. A value
            // outside 0 to 2 leaves all three at zero, so no level text is set and only the Go
            // button label changes.
            int[] int_pn={0,0,0};
            if (targetSS == 0) {
                int_pn[0] = 1;
            } else if (targetSS == 1)//创意模式界面
            {
                int_pn[1] = 1;
            }else if (targetSS == 2)//奖励模式界面
            {
                int_pn[2] = 1;
            }

            if (int_pn[0] == 1)//经典模式界面
            {
                oname.text = LanguageManager.classic_level_names[index];
                des.text = LanguageManager.classic_level_descs[index];
                // A missing lock key reads as 1, which counts as locked. The title then becomes
                // cost text + price + crystal name + space + unlock text + level name.
                if (PlayerPrefs.GetInt(Constants.classic_level_locked[index], 1) == 1) {
                    oname.text = bool_cost + Constants.classic_level_prices[index] + crystal_name+ " " + unlock + LanguageManager.classic_level_names[index];
                    setCanUseButton(true, unlock);
                }
            }
            else if (int_pn[1] == 1)//创意模式界面
            {
                //此处索引是创意模式中的索引
                oname.text = LanguageManager.creative_level_names[index];
                des.text = LanguageManager.creative_level_descs[index];
                // The creative tab uses the same lock rule and title layout as the classic branch
                // above.
                if (PlayerPrefs.GetInt(Constants.creative_level_locked[index], 1) == 1) {
                    oname.text = bool_cost + Constants.creative_level_prices[index] + crystal_name+ " " + unlock + LanguageManager.creative_level_names[index];
                    setCanUseButton(true, unlock);
                }
            }
            else if (int_pn[2] == 1)//奖励模式界面
            {
                //此处索引是奖励模式界面中的索引
                int rpn = 7;
                // The empty array is replaced on the next line. Bonus prices are read at offset
                // rpn, so bonus entry 0 takes pricearr[7] and entry 1 takes pricearr[8].
                string[] pricearr = new string[]{};
                pricearr=Constants.product_android_prices;
                oname.text = LanguageManager.bonus_level_names[index] + " " + ticket + pricearr[rpn + index]+LanguageManager.unit;
                des.text = LanguageManager.bonus_level_descs[index];
                // The button text joins the buy and ticket strings with no space between them.
                setCanUseButton(true, Buy+ticket);
            }
        }
        else if(targetS == 3)
        {
            switcjSJ = index;
            string SkyskinName= LanguageManager.sky_skin_names[index];
            string SkyskinDescription= LanguageManager.sky_skin_descs[index];
            // A stored 0 means this sky skin is not owned, so the popup offers a purchase.
            if (Constants.sky_skin_unlocked[index]==0)
            {
                switcjSJ = index;
                oname.text = Buy + " " + SkyskinName;
                des.text = SkyskinDescription;
                setCanUseButton(true, PurchaseConfirm);
                ownOrNot = false;
            }
            else
            {
                ownOrNot = true;
                // The entry's id is compared with the skin in use. If they match, the skin is
                // already equipped and the button is hidden, because there is nothing left to do.
                if (Constants.current_using_skyskin!=Constants.sky_skin_ids[index])
                {
                    switcjSJ = index;
                    oname.text = CanUse + " " + SkyskinName;
                    des.text = SkyskinDescription;
                    setCanUseButton(true, CanUse);
                }
                else
                {
                    switcjSJ = index;
                    oname.text = CanUse + " " + SkyskinName;
                    des.text = SkyskinDescription;
                    // Hides the label, Button and Image, so the popup shows only text for the skin
                    // that is already in use.
                    setCanUseButton(false);
                }
            }
        }
        else if(targetS == 4)
        {
            switcjSJ = index;
            string TunnelSkinName= LanguageManager.tunnel_skin_names[index];
            string TunnelSkinDescription= LanguageManager.tunnel_skin_descs[index];
            // Tunnel skins follow the same three cases as sky skins: not owned, owned but unused,
            // and in use.
            if (Constants.tunnel_skin_unlocked[index]==0)
            {
                oname.text = Buy + " " + TunnelSkinName;
                des.text = TunnelSkinDescription;
                setCanUseButton(true, PurchaseConfirm);
                ownOrNot = false;
            }
            else
            {
                ownOrNot = true;
                if (Constants.current_using_tunnelskin != Constants.tunnel_skin_ids[index])
                {
                    oname.text = CanUse + " " + TunnelSkinName;
                    des.text = TunnelSkinDescription;
                    setCanUseButton(true, CanUse);
                }
                else
                {
                    oname.text = CanUse + " " + TunnelSkinName;
                    des.text = TunnelSkinDescription; 
                    setCanUseButton(false);
                }
            }
        }

        // Hide turns raycasts off, so each Show must turn them back on before the popup can take
        // clicks.
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        // SetUpdate(true) runs the DOTween tweens on unscaled time, so the popup still animates
        // while Time.timeScale is 0.
        GetComponent<CanvasGroup>().DOFade(1, 0.3f).SetUpdate(true);//渐显并缩放
        // The popup overshoots to 110% over 0.3 s and then settles to the stored scale in 0.1 s,
        // 0.4 s in all.
        transform.DOScale(1.1f * oriScale, 0.3f).SetUpdate(true).OnComplete(() =>
        {
            transform.DOScale(oriScale, 0.1f).SetUpdate(true);
        });
        openFlag = true;
    }
    /// <summary>
    /// action runs only after both scale steps finish, 0.1 s up to 110% and then 0.3 s down to
    /// zero. The 0.3 s fade runs alongside them.
    /// </summary>
    public void Hide(Action action=null)
    {
        // Input is blocked at once, so the popup ignores clicks during its closing animation.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        GetComponent<CanvasGroup>().DOFade(0, 0.3f).SetUpdate(true);
        transform.DOScale(1.1f * oriScale, 0.1f).SetUpdate(true).OnComplete(() =>
        {
            transform.DOScale(Vector3.zero, 0.3f).SetUpdate(true).OnComplete(() => //播放动画后，执行方法
            {
                if (action != null)
                {
                    action();
                }
            });
        });
        openFlag = false;
    }

    //此方法用于显示第二栏的按钮可按及其显示内容
    private void setCanUseButton(bool canuse,string text="")
    {
        //若不能使用按钮则关闭对应的组件
        if(!canuse)
        {
            // With canuse false the label, Button and Image are all disabled, so the button can be
            // neither seen nor pressed.
            consureText.enabled = false;
            consureText.transform.parent.GetComponent<Button>().enabled = false;
            consureText.transform.parent.GetComponent<Image>().enabled = false;
        }
        else
        {
            consureText.enabled = true;
            consureText.transform.parent.GetComponent<Button>().enabled = true;
            consureText.transform.parent.GetComponent<Image>().enabled = true;
            // The label text changes only on this enabled path; disabling keeps the old text,
            // hidden.
            consureText.text = text;
        }
    }

}
