/*
 * Shows a tinted, pulsing overlay while a ball item is active and applies, then reverts, that
 * item's effects. beginUsingEffect(index) tints the Image, starts the item through
 * effectManager(index, 0) and starts the fade loop. Each item starts a countdown through
 * BeginLastEffectTimer. When it runs out, Update hides the overlay and calls
 * effectManager(curindex, 1) to undo the item. Camera blur, saturation and brightness change
 * gradually: effectManager sets a target and a begin flag, and Update ramps the camera value
 * toward it each frame. Item indexes 0 to 4 must match totalEffectColor and
 * LanguageManager.ball_roles.
 */
using VelnoLia;
using VelnoLia.TunnelRush;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LineColorView : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake replaces any earlier one.
    /// </summary>
    public static LineColorView instance;
    /// <summary>
    /// True while the item countdown runs; Update clears it when the timer reaches zero.
    /// </summary>
    public bool lastEffectFlag = false;
    public bool beginMoHuFlag = false;
    public bool beginJianSuFlag = false;
    /// <summary>
    /// Private pair with toYouLin that drives the brightness ramp, the same way the public blur and
    /// saturation pairs work.
    /// </summary>
    bool beginYouLinFlag = false;

    /// <summary>
    /// Indexed by item index in beginUsingEffect; an index outside 0 to 4 throws
    /// IndexOutOfRangeException there.
    /// </summary>
    public Color32[] totalEffectColor = {
        new Color32(103,242,255,255),  //青色
        new Color32(255,114,114,255),  //红色
        new Color32(114,255,115,255),  //绿色
        new Color32(224,114,255,255),  //紫色
        new Color32(255,251,107,255)}; //黄色
    /// <summary>
    /// Seconds left of the active item; -1 means idle.
    /// </summary>
    public float timer = -1;
    public int curindex = -1;
    /// <summary>
    /// Camera targets, with -1 meaning no ramp pending; the exact -1 comparison holds because the
    /// code only ever assigns these exact values.
    /// </summary>
    public float toMoHu = -1;
    public float toJianSu = -1;
    float toYouLin = -1;

    void Awake() {
        instance = this;
    }

    void Update() {
        // Counts down with Time.deltaTime, so a zero time scale freezes the item's duration.
        if (lastEffectFlag) {
            timer -= Time.deltaTime;
            if (timer <= 0) {
                // DOKill is needed because alphaAnim restarts itself; without it the overlay would
                // keep pulsing after the item ends.
                gameObject.GetComponent<CanvasGroup>().DOKill();
                gameObject.GetComponent<CanvasGroup>().alpha = 0;
                timer = -1;
                lastEffectFlag = false;
                // Uses the stored curindex so the item that was started is the one reverted.
                effectManager(curindex, 1);
            }
        }
        // Each ramp moves the camera value toward its target by a fixed rate per second, never past
        // it, and stops on the match; at 0.1 per second, blur goes from 0 to 0.03 in about 0.3
        // seconds.
        if (toMoHu != -1 && beginMoHuFlag) {
            if (toMoHu > GameObject.Find("Main Camera").GetComponent<RadialBlurEffect>().blurFactor) {
                GameObject.Find("Main Camera").GetComponent<RadialBlurEffect>().blurFactor = Mathf.Min(GameObject.Find("Main Camera").GetComponent<RadialBlurEffect>().blurFactor + Time.deltaTime / 10, toMoHu);
            }
            else if (toMoHu < GameObject.Find("Main Camera").GetComponent<RadialBlurEffect>().blurFactor) {
                GameObject.Find("Main Camera").GetComponent<RadialBlurEffect>().blurFactor = Mathf.Max(GameObject.Find("Main Camera").GetComponent<RadialBlurEffect>().blurFactor - Time.deltaTime / 10, toMoHu);
            }
            else {
                // Reached only when the value equals the target exactly, which the Min/Max clamps
                // above guarantee within a few frames.
                toMoHu = -1;
                beginMoHuFlag = false;
            }
        }
        // Saturation moves 0.5 per second, so going from 1 to 0.4 takes 1.2 seconds.
        if (toJianSu != -1 && beginJianSuFlag) {
            if (toJianSu > GameObject.Find("Main Camera").GetComponent<BrightnessSaturationAndContrast>().saturation) {
                GameObject.Find("Main Camera").GetComponent<BrightnessSaturationAndContrast>().saturation = Mathf.Min(GameObject.Find("Main Camera").GetComponent<BrightnessSaturationAndContrast>().saturation + Time.deltaTime / 2f, toJianSu);
            }
            else if (toJianSu < GameObject.Find("Main Camera").GetComponent<BrightnessSaturationAndContrast>().saturation) {
                GameObject.Find("Main Camera").GetComponent<BrightnessSaturationAndContrast>().saturation = Mathf.Max(GameObject.Find("Main Camera").GetComponent<BrightnessSaturationAndContrast>().saturation - Time.deltaTime / 2f, toJianSu);
            }
            else {
                toJianSu = -1;
                beginJianSuFlag = false;
            }
        }
        // Brightness also moves 0.5 per second; a change of 2, for example to 3, takes 4 seconds.
        if(toYouLin != -1 && beginYouLinFlag) {
            if(toYouLin > GameObject.Find("Main Camera").GetComponent<BrightnessSaturationAndContrast>().brightness) {
                GameObject.Find("Main Camera").GetComponent<BrightnessSaturationAndContrast>().brightness = Mathf.Min(GameObject.Find("Main Camera").GetComponent<BrightnessSaturationAndContrast>().brightness + Time.deltaTime / 2f, toYouLin);
            } else if (toYouLin < GameObject.Find("Main Camera").GetComponent<BrightnessSaturationAndContrast>().brightness) {
                GameObject.Find("Main Camera").GetComponent<BrightnessSaturationAndContrast>().brightness = Mathf.Max(GameObject.Find("Main Camera").GetComponent<BrightnessSaturationAndContrast>().brightness - Time.deltaTime / 2f, toYouLin);
            } else {
                toYouLin = -1;
                beginYouLinFlag = false;
            }
        }

    }

    /// <summary>
    /// Records the index for the revert, tints the overlay, applies the item and starts the pulse.
    /// </summary>
    public void beginUsingEffect(int index) {
        curindex = index;
        GetComponent<Image>().color = totalEffectColor[index];
        effectManager(index, 0);
        alphaAnim();

    }

    /// <summary>
    /// Fades in over 0.7 s and out over 0.7 s, then calls itself from OnComplete. This gives an
    /// endless 1.4 s cycle that only DOKill in Update stops.
    /// </summary>
    void alphaAnim() {
        GetComponent<CanvasGroup>().DOFade(1, 0.7f).OnComplete(() => {
            GetComponent<CanvasGroup>().DOFade(0, 0.7f).OnComplete(() =>{
                alphaAnim();
            });
        });
    }

    public void BeginLastEffectTimer(float time) {
        timer = time;
        lastEffectFlag = true;
    }

    /// <summary>
    /// begin 0 applies item index and begin 1 reverts it; any other begin value or index does
    /// nothing.
    /// </summary>
    public void effectManager(int index, int begin) {
        if (begin == 0) {
            string roleName = GetLanuchRole(index);
            if (index == 0) {
                //加速道具
                BeginLastEffectTimer(10);
                GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(roleName,2,0.3f);
                GameObject.Find("PlayerControl").GetComponent<PlayerControl>().acBallUsingFlag = true;
                toMoHu = 0.03f;
                beginMoHuFlag = true;
            }
            else if (index == 1) {
                //轰炸道具
                BeginLastEffectTimer(1.4f);
                GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(roleName,2,0.3f);
                SoundManager.PlaySfx("Explosion");
                Camera.main.SendMessage("Shake", 0.5f, SendMessageOptions.DontRequireReceiver);
                GameManager.FlashScreen(2f);
                // DestroyImmediate removes every obstacle-tagged object within this call rather
                // than at the end of the frame.
                GameObject[] enemyObjs = GameObject.FindGameObjectsWithTag("obstacle");
                for (int i = 0; i < enemyObjs.Length; i++) {
                    DestroyImmediate(enemyObjs[i].gameObject);
                }
            }
            else if (index == 2) {
                //减速道具
                BeginLastEffectTimer(10);
                GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(roleName,2,0.3f);
                GameObject.Find("PlayerControl").GetComponent<PlayerControl>().reBallUsingFlag = true;
                toJianSu = 0.4f;
                beginJianSuFlag = true;
            }
            else if (index == 3) {
                //幽灵球
                BeginLastEffectTimer(10);
                GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(roleName,2,0.3f);
                GameObject.Find("PlayerControl").GetComponent<PlayerControl>().spBallUsingFlag = true;
                // Target brightness 3, ramped back to 1 on revert.
                toYouLin = 3;
                beginYouLinFlag = true;
            }
            else if (index == 4) {
                //悬浮球
                BeginLastEffectTimer(10);
                GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(roleName,2,0.3f);
                // This item has no camera effect; its revert only resets the flag and the player
                // position.
                GameObject.Find("PlayerControl").GetComponent<PlayerControl>().movBallUsingFlag = true;
            }
        }
        else if (begin == 1) {
            // Revert branches clear BagView.instance.runningFlag; the bomb's branch does nothing
            // else, because its effect was instant.
            if (index == 0) {
                GameObject.Find("PlayerControl").GetComponent<PlayerControl>().acBallUsingFlag = false;
                toMoHu = 0f;
                beginMoHuFlag = true;
                BagView.instance.runningFlag = false;
            }
            else if (index == 1) {
                BagView.instance.runningFlag = false;
            }
            else if (index == 2) {
                GameObject.Find("PlayerControl").GetComponent<PlayerControl>().reBallUsingFlag = false;
                toJianSu = 1f;
                beginJianSuFlag = true;
                BagView.instance.runningFlag = false;
            }
            else if (index == 3) {
                GameObject.Find("PlayerControl").GetComponent<PlayerControl>().spBallUsingFlag = false;
                toYouLin = 1;
                beginYouLinFlag = true;
                BagView.instance.runningFlag = false;
            }
            else if (index == 4) {
                GameObject.Find("PlayerControl").GetComponent<PlayerControl>().movBallUsingFlag = false;
                // The player is snapped to local y -8 when inside the tunnel, or 12 otherwise.
                if (GameObject.Find("PlayerControl").GetComponent<PlayerControl>().InsideTunnel) {
                    GameObject.Find("PlayerControl").transform.localPosition = new Vector3(0, -8.0f, 0);
                } else {
                    GameObject.Find("PlayerControl").transform.localPosition = new Vector3(0, 12.0f, 0);
                }
                BagView.instance.runningFlag = false;
            }
        }
    }

    /// <summary>
    /// Sets only the timer. If lastEffectFlag is still true, the next Update sees timer &lt;= 0 and
    /// runs the revert at once.
    /// </summary>
    public void effectReset() {
        timer = -1;
    }

    /// <summary>
    /// Joins the launch text, a space, the role for index and " !"; index must be valid for
    /// ball_roles.
    /// </summary>
    private string GetLanuchRole(int index) {
        return LanguageManager.Launch + " " + LanguageManager.ball_roles[index] + " !";
    }
}
