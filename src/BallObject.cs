/*
 * Drives a ball pickup object. From Start it pulses forever between its original scale and 1.3
 * times that, taking 0.8 s each way. makeEffect either stores the ball in the bag or starts its
 * effect at once. It stores the ball when an effect is already running (BagView.runningFlag) or
 * when GameManager.FlagItemsInBag is set; in the second case it also shows a message, starts
 * BeginTipStop and returns early. Otherwise, the ball's effect starts through
 * LineColorView.beginUsingEffect, with the same index BagItem uses, and runningFlag is set. The
 * object is destroyed on every path.
 */
using UnityEngine;
using VelnoLia;
using VelnoLia.TunnelRush;
using DG.Tweening;

public class BallObject : MonoBehaviour
{
    private Vector3 oriScale;

    void Awake()
    {
        oriScale = transform.localScale;
    }

	// Use this for initialization
	void Start ()
    {
        anim();
	}

    /// <summary>
    /// Each half of the pulse starts the next from its OnComplete callback, so the loop has no end
    /// condition of its own.
    /// </summary>
    void anim()
    {
        transform.DOScale(1.3f * oriScale, 0.8f).OnComplete(()=>
        {
            transform.DOScale(oriScale, 0.8f).OnComplete(()=>
            {
                anim();
            });
        });
    }

    public void makeEffect()
    {
        // prefix changes to StoreInBag only in the storing branch; the later branches compare it
        // with Trigger to tell which case happened.
        string prefix = LanguageManager.Trigger;
        string ballname = string.Empty;
        if (BagView.instance.runningFlag || GameObject.Find("GameManager").GetComponent<GameManager>().FlagItemsInBag == true)
        {
            prefix = LanguageManager.StoreInBag;
            // Names are compared with the "(Clone)" suffix that Unity adds to instantiated copies;
            // a ball matching none of these names adds nothing and leaves ballname empty.
            if (name == "acBall(Clone)")
            {
                PlayerPrefs.SetInt("acce_ball", PlayerPrefs.GetInt("acce_ball") + 1);
                ballname = LanguageManager.ball_names[0];
            }
            else if (name == "boomBall(Clone)")
            {
                PlayerPrefs.SetInt("boom_ball", PlayerPrefs.GetInt("boom_ball") + 1);
                ballname = LanguageManager.ball_names[1];
            }
            else if (name == "redBall(Clone)")
            {
                PlayerPrefs.SetInt("redu_ball", PlayerPrefs.GetInt("redu_ball") + 1);
                ballname = LanguageManager.ball_names[2];
            }
            else if (name == "spriBall(Clone)")
            {
                PlayerPrefs.SetInt("spri_ball", PlayerPrefs.GetInt("spri_ball") + 1);
                ballname = LanguageManager.ball_names[3];
            }
            else if (name == "movBall(Clone)")
            {
                PlayerPrefs.SetInt("move_ball", PlayerPrefs.GetInt("move_ball") + 1);
                ballname = LanguageManager.ball_names[4];
            }

            // Refreshes the slot labels, because BagItem reads its counts from those labels.
            BagView.instance.refreshUI();
        }

        if (GameObject.Find("GameManager").GetComponent<GameManager>().FlagItemsInBag == true)
        {
            DestroyImmediate(this.gameObject);
            GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(prefix + " " + ballname, 2f, 0.3f);
            GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine(GameObject.Find("GameManager").GetComponent<GameManager>().BeginTipStop());
            return;
        }
        else
        {
            if (name == "acBall(Clone)")
            {
                // If runningFlag made this a store, only the message is shown: a boomBall picked
                // up while another effect runs adds one to boom_ball and shows StoreInBag plus its
                // name.
                if (prefix == LanguageManager.Trigger)
                {
                    LineColorView.instance.beginUsingEffect(0);
                    BagView.instance.runningFlag = true;
                }
                GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(prefix + " " + LanguageManager.ball_names[0], 2f, 0.3f);

            }
            else if (name == "boomBall(Clone)")
            {
                if (prefix == LanguageManager.Trigger)
                {
                    LineColorView.instance.beginUsingEffect(1);
                    BagView.instance.runningFlag = true;
                }
                GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(prefix + " " + LanguageManager.ball_names[1], 2f, 0.3f);
            }
            else if (name == "redBall(Clone)")
            {
                if (prefix == LanguageManager.Trigger)
                {
                    LineColorView.instance.beginUsingEffect(2);
                    BagView.instance.runningFlag = true;
                }
                GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(prefix + " " + LanguageManager.ball_names[2], 2f, 0.3f);
            }
            else if (name == "spriBall(Clone)")
            {
                if (prefix == LanguageManager.Trigger)
                {
                    LineColorView.instance.beginUsingEffect(3);
                    BagView.instance.runningFlag = true;
                }
                GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(prefix + " " + LanguageManager.ball_names[3], 2f, 0.3f);
            }
            else if (name == "movBall(Clone)")
            {
                if (prefix == LanguageManager.Trigger)
                {
                    LineColorView.instance.beginUsingEffect(4);
                    BagView.instance.runningFlag = true;
                }
                GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(prefix + " " + LanguageManager.ball_names[4], 2f, 0.3f);
            }
        }
        // The ball is removed whether it was stored or triggered.
        DestroyImmediate(this.gameObject);
    }
}
