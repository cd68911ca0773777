/*
 * Handles a tap on one bag slot. The slot pulses, and the bag's auto-close countdown is pushed
 * back. Then one of three things happens: the tap is refused while a ball effect is running, a
 * purchase view opens when the slot is empty, or one ball of the slot's kind is spent. The slot's
 * GameObject name picks the PlayerPrefs counter and the effect index passed to
 * LineColorView.beginUsingEffect. BagView.runningFlag is state shared with BagView and BallObject,
 * and it blocks a second ball while one is active.
 */
using UnityEngine;
using UnityEngine.UI;
using VelnoLia;
using VelnoLia.TunnelRush;
using DG.Tweening;

public class BagItem : MonoBehaviour
{
    /// <summary>
    /// Each BagItem's Awake overwrites this, so with five slots it refers to whichever slot woke
    /// last.
    /// </summary>
    public static BagItem instance;
    private Vector3 oriScale;

    void Awake()
    {
        instance = this;
        oriScale = transform.localScale;
    }

    public void onclick()
    {
        SoundManager.PlaySfx("ButtonPress");
        // Resets the countdown that BagView.Update runs down, so the bag stays open while the
        // player is using it.
        BagView.instance.timerAutoClose = 2.5f;
        // Shrinks to 90% and back, 0.1 s each way; because the target is the scale stored in
        // Awake, repeated taps do not shrink the slot cumulatively.
        transform.DOScale(0.9f * oriScale, 0.1f).OnComplete(() =>
        {
            transform.DOScale(oriScale, 0.1f);
        });
        if (BagView.instance.runningFlag)
        {
            GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(LanguageManager.OtherBallIsUsing, 2f, 0.3f);
            return;
        }
        // The count is parsed from the on-screen Amount label rather than PlayerPrefs, so the
        // label must be kept in sync (BagView.refreshUI does this); non-numeric text makes
        // int.Parse throw.
        if (int.Parse(transform.Find("Amount").GetComponent<Text>().text) <= 0) 
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().PauseGame();
            // The slot's position among its siblings tells the purchase view which ball was
            // tapped.
            OnGameBoughtView.instance.Show(transform.GetSiblingIndex());
        }
        else
        {
            // Set before the effect starts, so a second tap in the meantime takes the refusal
            // branch above.
            BagView.instance.runningFlag = true;
            switch (name)
            {
                case "acBall":
                    // Decrements the stored count and rewrites the label from it, e.g. a stored 3
                    // becomes 2 and the slot shows 2.
                    PlayerPrefs.SetInt("acce_ball", PlayerPrefs.GetInt("acce_ball") - 1);
                    transform.Find("Amount").GetComponent<Text>().text = PlayerPrefs.GetInt("acce_ball", 0).ToString();
                    LineColorView.instance.beginUsingEffect(0);
                    break;
                
                case "boomBall":
                    PlayerPrefs.SetInt("boom_ball", PlayerPrefs.GetInt("boom_ball") - 1);
                    transform.Find("Amount").GetComponent<Text>().text = PlayerPrefs.GetInt("boom_ball", 0).ToString();
                    LineColorView.instance.beginUsingEffect(1);
                    break;
                
                case "redBall":
                    PlayerPrefs.SetInt("redu_ball", PlayerPrefs.GetInt("redu_ball") - 1);
                    transform.Find("Amount").GetComponent<Text>().text = PlayerPrefs.GetInt("redu_ball", 0).ToString();
                    LineColorView.instance.beginUsingEffect(2);
                    break;

                case "spriBall":
                    PlayerPrefs.SetInt("spri_ball", PlayerPrefs.GetInt("spri_ball") - 1);
                    transform.Find("Amount").GetComponent<Text>().text = PlayerPrefs.GetInt("spri_ball", 0).ToString();
                    LineColorView.instance.beginUsingEffect(3);
                    break;

                case "movBall":
                    PlayerPrefs.SetInt("move_ball", PlayerPrefs.GetInt("move_ball") - 1);
                    transform.Find("Amount").GetComponent<Text>().text = PlayerPrefs.GetInt("move_ball", 0).ToString();
                    LineColorView.instance.beginUsingEffect(4);
                    break;
            }
        }
    }
}
