/*
 * Switches the skin shop between a sky tab and a tunnel tab, tracking the open tab in
 * Constants.current_open_skin_panel. Awake caches the tab buttons, views and outlines, opens the
 * sky tab and calls refreshPage. The ChangeTo methods flip input and outline state, then call
 * refreshPage for the visuals. Views are hidden with alpha rather than deactivated, so
 * blocksRaycasts is what keeps the hidden view from taking clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using VelnoLia;
using AssemblyCSharp.ToTheFuture.Scripts;

public class SkinPanel : MonoBehaviour
{
    public static SkinPanel instance;

    private Button SkySkin;

    private Button TunnelSkin;

    private CanvasGroup SkySkinView;

    private CanvasGroup TunnelSkinView;

    private Image SkySkinOutLine;

    private Image TunnelSkinOutLine;
    void Awake()
    {
        instance = this;
        // Each Awake resets the panel to the sky tab, whatever was open before.
        Constants.current_open_skin_panel = Constants.sky_skin_panel;
        SkySkin = transform.Find("SkySkinButton").GetComponent<Button>();
        TunnelSkin = transform.Find("TunnelSkinButton").GetComponent<Button>();
        SkySkinView = transform.Find("SkySkin/SkySkinView").GetComponent<CanvasGroup>();
        TunnelSkinView = transform.Find("TunnelSkin/TunnelSkinView").GetComponent<CanvasGroup>();
        SkySkinOutLine = transform.Find("SkySkin/SkySkinOutLine").GetComponent<Image>();
        TunnelSkinOutLine = transform.Find("TunnelSkin/TunnelSkinOutLine").GetComponent<Image>();
        // The starting state matches the sky tab: only the sky view takes input, and only its
        // outline is drawn.
        SkySkinView.GetComponent<CanvasGroup>().blocksRaycasts = true;
        SkySkinOutLine.GetComponent<Image>().enabled = true;
        TunnelSkinView.GetComponent<CanvasGroup>().blocksRaycasts = false;
        TunnelSkinOutLine.GetComponent<Image>().enabled = false;
        refreshPage();
    }

    /// <summary>
    /// refreshPage sets only scale, alpha and colour; raycast blocking and outline enabling are
    /// left to callers, so code that changes current_open_skin_panel elsewhere must set them too.
    /// </summary>
    public void refreshPage()
    {
        if (Constants.current_open_skin_panel == Constants.sky_skin_panel)
        {
            SkySkin.transform.localScale = Vector3.one;
            // The inactive tab button is drawn at 0.9 scale and half alpha.
            TunnelSkin.transform.localScale = 0.9f * Vector3.one;
            SkySkin.GetComponent<CanvasGroup>().alpha = 1;
            TunnelSkin.GetComponent<CanvasGroup>().alpha = 0.5f;
            SkySkinView.GetComponent<CanvasGroup>().alpha = 1;
            TunnelSkinView.GetComponent<CanvasGroup>().alpha = 0;
            SkySkinOutLine.color = new Color32(255, 255, 255, 255);
            // The inactive outline is also hidden by zeroing the alpha of its colour, on top of
            // the Image.enabled flag that callers set.
            TunnelSkinOutLine.color = new Color32(255, 255, 255, 0);
        }
        else if (Constants.current_open_skin_panel == Constants.tunnel_skin_panel)
        {
            TunnelSkin.transform.localScale = Vector3.one;
            SkySkin.transform.localScale = 0.9f * Vector3.one;
            TunnelSkin.GetComponent<CanvasGroup>().alpha = 1;
            SkySkin.GetComponent<CanvasGroup>().alpha = 0.5f;
            TunnelSkinView.GetComponent<CanvasGroup>().alpha = 1;
            SkySkinView.GetComponent<CanvasGroup>().alpha = 0;
            TunnelSkinOutLine.color = new Color32(255, 255, 255, 255);
            SkySkinOutLine.color = new Color32(255, 255, 255, 0);
        }
    }

    public void ChangeToSkySkin()
    {
        SoundManager.PlaySfx("ButtonPress");
        // The sound plays on every press, but pressing the tab that is already open changes
        // nothing else.
        if (AssemblyCSharp.ToTheFuture.Scripts.Constants.current_open_skin_panel != AssemblyCSharp.ToTheFuture.Scripts.Constants.sky_skin_panel)
        {
            Constants.current_open_skin_panel = Constants.sky_skin_panel;
            SkySkinView.GetComponent<CanvasGroup>().blocksRaycasts = true;
            SkySkinOutLine.GetComponent<Image>().enabled = true;
            TunnelSkinView.GetComponent<CanvasGroup>().blocksRaycasts = false;
            TunnelSkinOutLine.GetComponent<Image>().enabled = false;
            refreshPage();
        }
    }

    public void ChangeToTunnelSkin()
    {
        SoundManager.PlaySfx("ButtonPress");
        if (AssemblyCSharp.ToTheFuture.Scripts.Constants.current_open_skin_panel != AssemblyCSharp.ToTheFuture.Scripts.Constants.tunnel_skin_panel)
        {
            Constants.current_open_skin_panel = Constants.tunnel_skin_panel;
            SkySkinView.GetComponent<CanvasGroup>().blocksRaycasts = false;
            SkySkinOutLine.GetComponent<Image>().enabled = false;
            TunnelSkinView.GetComponent<CanvasGroup>().blocksRaycasts = true;
            TunnelSkinOutLine.GetComponent<Image>().enabled = true;
            refreshPage();
        }
    }
}
