/*
 * Handles clicks on shop items and level buttons. After a short press tween and a sound, it calls
 * DetailView.Show with the sibling index, a category number and a panel index, or, under a parent
 * named starting with "sj", buys the chosen item through ShopMenu. Level buttons are those whose
 * object name has "Level" as its second underscore-separated part. For them, refreshUI builds a
 * pass-status and best-record text from LevelMessage data. ControlLock shows or hides the Lock
 * child through its CanvasGroup alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using VelnoLia;
using VelnoLia.TunnelRush;
using System;
using AssemblyCSharp.ToTheFuture.Scripts;

/// <summary>
/// 挂在商店的物品或者三个关卡的按钮上，负责打开详情面板
/// </summary>
public class shopItemView: MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// 物品单价
    /// </summary>
    public int cost = -1;
    Vector3 oriScale;
    /// <summary>
    /// Assigned only for level buttons; refreshUI writes to it.
    /// </summary>
    Text recordState;

    void Awake()
    {
        oriScale = transform.localScale;
        //如果该物品为关卡，初始化recordState
        if (name.Split('_').Length >= 2 && name.Split('_')[1] == "Level")
        {
            recordState = transform.Find("GoldBG/Text (1)").GetComponent<Text>();
        }
    }


    //当UI被点击了
    public void OnPointerClick(PointerEventData eventData)
    {
        //如果detailview已经开了，则不响应
        if (DetailView.instance.openFlag == true)
        {
            return;
        }

        //缩放一下
        transform.DOScale(0.9f * oriScale, 0.1f).SetUpdate(true).OnComplete(() => 
        {
            transform.DOScale(oriScale, 0.1f).SetUpdate(true);
        });

        //播放音效
        SoundManager.PlaySfx("ButtonPress");

        //打开详情面板
        if (name.Split('_').Length >= 2 && name.Split('_')[1] == "Level")
        {
            ShopMenu.instance.currentOpenBallMenu = gameObject;
            // The third argument is the index of the matching level panel name; a parent matching
            // none of them opens nothing.
            if (transform.parent.name == Constants.level_panels[0])
            {
                DetailView.instance.Show(transform.GetSiblingIndex(), 2, 0);
            }
            else if (transform.parent.name == Constants.level_panels[1])
            {
                DetailView.instance.Show(transform.GetSiblingIndex(), 2, 1);
            }
            else if (transform.parent.name == Constants.level_panels[2])
            {
                DetailView.instance.Show(transform.GetSiblingIndex(), 2, 2);
            }
        }
        else if (transform.parent.name[0] + "" + transform.parent.name[1] + "" == "sj")
        {
            // Instead of opening details, this branch stores the parent's sibling index on
            // DetailView and buys the item directly.
            DetailView.instance.switchBoughtIndex = 1;
            DetailView.instance.switcjSJ = transform.parent.GetSiblingIndex();
            ShopMenu.instance.boughtCurrentChoosenItem(); 
        }
        else if (ShopMenu.instance.currentOpenShopMenu.name == "SkinPanel")
        {
            ShopMenu.instance.currentOpenBallMenu = gameObject;
            // The ancestor four levels up picks the category: SkySkin uses 3, and any other skin
            // container uses 4.
            if (transform.parent.parent.parent.parent.name == "SkySkin")
            {
                DetailView.instance.Show(transform.GetSiblingIndex(), 3, 0);
            }
            else
            {
                DetailView.instance.Show(transform.GetSiblingIndex(), 4, 0);
            }

        }
        else
        {
            ShopMenu.instance.currentOpenBallMenu = gameObject;
            // All remaining shop items open as category 0.
            DetailView.instance.Show(transform.GetSiblingIndex(), 0, 0);
        }
    }


    /// <summary>
    /// 当打开detailview的时候，设为灰色或者白色
    /// </summary>
    /// <param name="locked">True=显示锁；False=隐藏锁</param>
    public void ControlLock(bool locked)
    {
        // Alpha 1 shows the Lock child and alpha 0 hides it.
        if (locked)
        {
            transform.Find("Lock").GetComponent<CanvasGroup>().alpha = 1;
        }
        else
        {
            transform.Find("Lock").GetComponent<CanvasGroup>().alpha = 0;
        }
    }

    /// <summary>
    /// 刷新UI，只有是关卡的时候才会起作用
    /// </summary>
    public void refreshUI()
    {
        // Stays -1 when the parent matches no level panel name, and that -1 is then passed to
        // getLevelData.
        int parentIndex = -1;
        for (int i = 0; i < Constants.level_panels.Length;i++ )
        {
            if (transform.parent.name == Constants.level_panels[i])
            {
                parentIndex = i;
                break;
            }
        }

        // Buttons under the third level panel keep their text unchanged.
        if (parentIndex == 2)
        {
            return;
        }

        //刷新信息
        Level level = LevelMessage.getLevelData(name.Split('_')[0], parentIndex);
        recordState.text = string.Empty;
        if (level.finish == true )
        {
            recordState.text += LanguageManager.have_passing + "\n";
        }
        else
        {
            recordState.text += LanguageManager.no_passing + "\n";
            // For the "noEnd" level, the not-passed line is cleared, so only the record part
            // remains.
            if (name.Split('_')[0] == "noEnd")
            {
                recordState.text = string.Empty;
            }
        }

        // A zero record shows no_record. A nonzero record is shown only while the level is
        // unfinished, rounded to one decimal, for example 123.46 becomes 123.5.
        if (level.record == 0)
        {
            recordState.text += LanguageManager.no_record;
        }
        else if (!level.finish)
        {
            recordState.text += LanguageManager.best_record + ":" + Math.Round((double)level.record, 1) +LanguageManager.Meter;
        }

    }
}
