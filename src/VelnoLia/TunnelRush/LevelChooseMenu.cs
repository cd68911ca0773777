/*
 * Runs the level-select screen, which has three tabs (classic, creative and bonus), each a
 * CanvasGroup list of shopItemView items. Awake unlocks fixed starting levels, caches the lists
 * and tab buttons, styles the classic tab as selected and stores its key in the shared
 * Constants.CurrentOpenLevelPanel. refreshUI reads that key, shows one list, gives it sole input,
 * sets lock states from PlayerPrefs and then pops its items in one after another. The three
 * ChangeTo methods, called by the tab buttons, restyle the tabs, write the new key and call
 * refreshUI. They do nothing when their tab is already open.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AssemblyCSharp.ToTheFuture.Scripts;

namespace VelnoLia.TunnelRush
{
    public class LevelChooseMenu : MenuScreen
    {
        //游戏界面
        public static LevelChooseMenu instance;
        //展示顶部的水晶数目
        private Text CrystalAmount;//展示水晶数量
        //关卡项动画使用的尺寸
        private Vector3 oriScale;//展示面板原始尺寸
        //关卡面板实现界面转换
        private CanvasGroup OriLevelList;//经典关卡面板对象(变化alpha 透明度来变化面板状态)
        private CanvasGroup CreateList;//创意关卡面板对象(变化alpha 透明度来变化面板状态)
        private CanvasGroup BonusList;//奖励关卡面板对象(变化alpha 透明度来变化面板状态)
        //界面转换按键动画
        private Button OriLevelListButton;//经典按钮
        private Button CreateListButton;//创意按钮
        private Button BonusListButton;//奖励按钮

        protected override void Awake()
        {
            base.Awake();
            instance = this;
            //解锁经典第一关及创意前两关
            PlayerPrefs.SetInt(Constants.classic_level_locked[0], 0);
            PlayerPrefs.SetInt(Constants.creative_level_locked[0], 0);
            PlayerPrefs.SetInt(Constants.creative_level_locked[1], 0);

            //界面展示相关参数的获取
            //界面顶部水晶数量参数
            CrystalAmount = transform.Find("Panel/GoldBG/Text").GetComponent<Text>();
            //界面转化类中三个List的CanvasGroup
            OriLevelList = transform.Find("Panel/OriLevelList").GetComponent<CanvasGroup>();
            CreateList = transform.Find("Panel/CreateList").GetComponent<CanvasGroup>();
            BonusList = transform.Find("Panel/BonusList").GetComponent<CanvasGroup>();
            //界面转化类三个按钮Button
            OriLevelListButton = transform.Find("Panel/NormalMode").GetComponent<Button>();
            CreateListButton = transform.Find("Panel/CreateMode").GetComponent<Button>();
            BonusListButton = transform.Find("Panel/BonusMode").GetComponent<Button>();

            //界面转换类的初始界面及其属性设置
            OriLevelListButton.transform.localScale = 1.2f*Vector3.one;
            // Unselected tabs are dimmed to half alpha; each tab button needs its own CanvasGroup.
            CreateListButton.GetComponent<CanvasGroup>().alpha = 0.5f;
            BonusListButton.GetComponent<CanvasGroup>().alpha = 0.5f;

            //设置常量为初始展示界面
            Constants.CurrentOpenLevelPanel = Constants.level_panels[0];
            // Items always settle at unit scale, whatever scale the prefab had.
            oriScale = Vector3.one;
        }

        void Start()
        {
            //刷新UI，界面初始化
            refreshUI();
        }

        public void refreshUI()
        {
            //刷新顶部水晶数
            CrystalAmount.text = PlayerPrefs.GetInt("crystal").ToString();
            string curr_state = Constants.CurrentOpenLevelPanel;
            //经典关卡选择面板
            if(curr_state == Constants.level_panels[0])
            {
                // Only the visible list takes raycasts, so items on the hidden lists can't be
                // clicked through.
                OriLevelList.alpha = 1; OriLevelList.blocksRaycasts = true;
                CreateList.alpha = 0; CreateList.blocksRaycasts = false;
                BonusList.alpha = 0; BonusList.blocksRaycasts = false;
                //获取对应面板的gameobject
                shopItemView[] ItemView = OriLevelList.GetComponentsInChildren<shopItemView>();
                //子物体大小百分比动画（当前关卡 缩小 ）
                //Most importantly we have to kill any left over DOTween animations to reset the scale of the item view
                for (int k = 0; k < ItemView.Length; k++)
                {
                    ItemView[k].transform.DOKill();//避免Tween的中断  杀掉列表中原有的Tween
                    // Each item starts at zero scale and stays invisible until the cascade below
                    // reaches it.
                    ItemView[k].transform.localScale = Vector3.zero;
                    //设定相关参数属性 （上锁与否 初始标记全为锁住状态）
                    if (PlayerPrefs.GetInt(Constants.classic_level_locked[k],1)==1)
                    {
                        ItemView[k].ControlLock(true);
                    }
                    else
                    {
                        ItemView[k].ControlLock(false);
                        
                    }
                    //与经典模式界面每项的状态标记相关联
                    ItemView[k].refreshUI();
                }
                //子物体大小放大百分比动画（全部子物体放大到原有大小的110%）再归位(放大到开始时）
                LevelItemAnim(OriLevelList.transform.GetComponentsInChildren<shopItemView>(), 0);
            }
            //创意关卡选择面板
            else if(curr_state == Constants.level_panels[1])
            {
                OriLevelList.alpha = 0; OriLevelList.blocksRaycasts = false;
                CreateList.alpha = 1; CreateList.blocksRaycasts = true;
                BonusList.alpha = 0; BonusList.blocksRaycasts = false;
                shopItemView[] ItemView = CreateList.GetComponentsInChildren<shopItemView>();
                for (int k = 0; k < ItemView.Length; k++)
                {
                    ItemView[k].transform.DOKill();
                    ItemView[k].transform.localScale = Vector3.zero;
                    //设定相关参数属性 （上锁与否 初始标记全为锁住）
                    if (PlayerPrefs.GetInt(Constants.creative_level_locked[k], 1) == 1)
                    {
                        ItemView[k].ControlLock(true);
                    }
                    else
                    {
                        ItemView[k].ControlLock(false);
                    }
                    //与创意模式界面每项的状态标记相关联
                    ItemView[k].refreshUI();
                }
                LevelItemAnim(CreateList.transform.GetComponentsInChildren<shopItemView>(), 0);
            }
            //奖励关卡选择面板
            else if (curr_state == Constants.level_panels[2])
            {
                OriLevelList.alpha = 0; OriLevelList.blocksRaycasts = false;
                CreateList.alpha = 0; CreateList.blocksRaycasts = false;
                BonusList.alpha = 1; BonusList.blocksRaycasts = true;
                shopItemView[] ItemView = BonusList.GetComponentsInChildren<shopItemView>();
                for (int k = 0; k < ItemView.Length; k++)
                {
                    // Bonus items get no lock state; they are only reset and refreshed.
                    ItemView[k].transform.DOKill();
                    ItemView[k].transform.localScale = Vector3.zero;
                    //刷新奖励关卡项
                    ItemView[k].refreshUI();
                }
                LevelItemAnim(BonusList.transform.GetComponentsInChildren<shopItemView>(), 0);
            }
        }
     
        //级联的分步动画
        //（预制体，级联级数）：
        //预制体：绑定列表中每个item中的Transform
        //级联级数：0为起点（self_function(); self_function(index+1);自我调用）
        private void LevelItemAnim(shopItemView[] allChildItems, int index)
        {
            //当达到列表长度退出当前列表的动画
            if (index == allChildItems.Length) return;
            //百分比-缩放方法 允许替换合并目标对象和持续时间
            //On Complete()方法-结束回调监听方法
            //动画(第一步)-放大到百分之110，动效时间为0.15秒
            allChildItems[index].transform.DOScale(1.1f * oriScale, 0.15f).OnComplete(() =>
            {
                //动画（第二步） - 回复原始大小，动效时间为0.05秒，之后处理下一个
                allChildItems[index].transform.DOScale(oriScale, 0.05f).OnComplete(() =>
                {
                    // A DOKill from a later refreshUI stops this callback from firing, which ends
                    // the old chain for that item.
                    LevelItemAnim(allChildItems, index + 1);//逐个调用-级联方式
                });
            });
        }

        //由UI按钮调用：
        //点击按钮后，界面转换为经典
        public void ChangeToOriLevelPanel()
        {
            SoundManager.PlaySfx("ButtonPress");
            // Pressing the tab that is already open only plays the click sound and doesn't restart
            // the animation.
            if (Constants.CurrentOpenLevelPanel!=Constants.level_panels[0])
            {
                // The selected tab is enlarged to 1.2 and set to full alpha, while the other two
                // go back to unit scale and half alpha.
                OriLevelListButton.transform.localScale = 1.2f * Vector3.one;
                CreateListButton.transform.localScale = Vector3.one;
                BonusListButton.transform.localScale = Vector3.one;
                OriLevelListButton.GetComponent<CanvasGroup>().alpha = 1;
                CreateListButton.GetComponent<CanvasGroup>().alpha = 0.5f;
                BonusListButton.GetComponent<CanvasGroup>().alpha = 0.5f;
                // The key is written before refreshUI, because refreshUI picks the list from this
                // key.
                Constants.CurrentOpenLevelPanel = Constants.level_panels[0];//传递参数，装载界面的具体值
                refreshUI();
            }
        }
        //点击按钮后，界面转换为创意
        public void ChangeToCreateLevelPanel()
        {
            SoundManager.PlaySfx("ButtonPress");
            if (Constants.CurrentOpenLevelPanel != Constants.level_panels[1])
            {
                CreateListButton.transform.localScale = 1.2f * Vector3.one;
                OriLevelListButton.transform.localScale = Vector3.one;
                BonusListButton.transform.localScale = Vector3.one;
                CreateListButton.GetComponent<CanvasGroup>().alpha = 1;
                OriLevelListButton.GetComponent<CanvasGroup>().alpha = 0.5f;
                BonusListButton.GetComponent<CanvasGroup>().alpha = 0.5f;
                // Written before refreshUI so that the creative list is the one shown.
                Constants.CurrentOpenLevelPanel = Constants.level_panels[1];
                refreshUI();
            }
        }
        //点击按钮后，界面转换为奖励
        public void ChangeToBonusLevelPanel()
        {
            SoundManager.PlaySfx("ButtonPress");
            if (Constants.CurrentOpenLevelPanel != Constants.level_panels[2])
            {
                BonusListButton.transform.localScale = 1.2f * Vector3.one;
                CreateListButton.transform.localScale = Vector3.one;
                OriLevelListButton.transform.localScale = Vector3.one;
                BonusListButton.GetComponent<CanvasGroup>().alpha = 1;
                OriLevelListButton.GetComponent<CanvasGroup>().alpha = 0.5f;
                CreateListButton.GetComponent<CanvasGroup>().alpha = 0.5f;
                // Written before refreshUI so that the bonus list is the one shown.
                Constants.CurrentOpenLevelPanel = Constants.level_panels[2];
                refreshUI();
            }
        }
    }
}
