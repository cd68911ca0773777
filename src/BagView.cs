/*
 * Runs the slide-out bag of ball slots. A click on the bag while the game state is Playing slides
 * the slots out one after another, with each 0.15 s tween starting the next. Update counts
 * timerAutoClose down while the bag is open and closes it after 2.5 s without a tap, sliding the
 * slots back in reverse order. refreshUI copies the five PlayerPrefs ball counters into the slot
 * labels.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VelnoLia;
using VelnoLia.TunnelRush;
using DG.Tweening;

public class BagView : MonoBehaviour, IPointerClickHandler
{
    public static BagView instance;
    /// <summary>
    /// Filled from children in hierarchy order; the code indexes slots 0 to 4, so there must be at
    /// least five, and refreshUI assumes this child order matches the counter order.
    /// </summary>
    public BagItem[] allItems;

    /// <summary>
    /// x is the open local X position (-20), y the closed one (54).
    /// </summary>
    private Vector2 openToCloseX;
    public bool openFlag;
    public bool runningFlag;

    public float timerAutoClose = 2.5f; 

    void Awake()
    {
        instance = this;
        allItems = GetComponentsInChildren<BagItem>();
        openToCloseX = new Vector2(-20f, 54f);
    }

    void Update()
    {
        if (openFlag == true)
        {
            timerAutoClose -= Time.deltaTime;
            if (timerAutoClose <= 0)
            {
                openFlag = false;
                close();
                // Restored so the next opening gets the full 2.5 seconds.
                timerAutoClose = 2.5f;
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks outside the Playing state are ignored.
        if (GameObject.Find("GameManager").GetComponent<GameManager>().state != GameManager.GameState.Playing)
        {
            return;
        }
        SoundManager.PlaySfx("ButtonPress");
        // Stops any running slide so a half-finished close does not fight the opening tweens.
        for (int i = 0; i < 5; i++)
        {
            allItems[i].transform.DOKill();
        }
        openFlag = true;
        // The bag's own group stops catching raycasts while each slot's group, which ignores its
        // parent, catches them instead, so taps reach the slots.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        openanim(0);
    }

    void openanim(int index)
    {
        // Chaining stops once the last slot has moved.
        if(index == allItems.Length)
            return;
        allItems[index].GetComponent<CanvasGroup>().ignoreParentGroups = true;
        allItems[index].GetComponent<CanvasGroup>().blocksRaycasts = true;
        allItems[index].transform.DOLocalMoveX(openToCloseX.x,0.15f).OnComplete(()=>
        {
            openanim(index + 1);
        });
    }

    public void close()
    {
        for (int i = 0; i < 5; i++)
        {
            allItems[i].transform.DOKill();
        }
        openFlag = false;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        // Starts at the last slot, so the last one out is the first one back.
        closeAnim(4);
    }

    void closeAnim(int index)
    {
        if(index == -1)
            return;
        allItems[index].GetComponent<CanvasGroup>().ignoreParentGroups = false;
        allItems[index].GetComponent<CanvasGroup>().blocksRaycasts = false;
        allItems[index].transform.DOLocalMoveX(openToCloseX.y, 0.15f).OnComplete(()=>
        {
            closeAnim(index - 1);
        });
    }

    public void refreshUI()
    {
        allItems[0].transform.Find("Amount").GetComponent<Text>().text = PlayerPrefs.GetInt("acce_ball").ToString();
        allItems[1].transform.Find("Amount").GetComponent<Text>().text = PlayerPrefs.GetInt("boom_ball").ToString();
        allItems[2].transform.Find("Amount").GetComponent<Text>().text = PlayerPrefs.GetInt("redu_ball").ToString();
        allItems[3].transform.Find("Amount").GetComponent<Text>().text = PlayerPrefs.GetInt("spri_ball").ToString();
        allItems[4].transform.Find("Amount").GetComponent<Text>().text = PlayerPrefs.GetInt("move_ball").ToString();
    }
}
