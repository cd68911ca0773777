/*
 * Loads skin ownership and selection from PlayerPrefs into Constants and applies the selected
 * skins to the scene. Awake first calls oriSkinData, which sets the default ids, marks the first
 * sky and tunnel skins as owned and copies the unlock flags. It then calls refreshCurrentSkin,
 * which sets the skybox and retextures every LevelBlock under "LevelManager". Skyboxs and
 * TunnelTextures must follow the order of the id arrays in Constants.
 */
using System.Collections.Generic;
using VelnoLia.TunnelRush;
using AssemblyCSharp.ToTheFuture.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class SkinManager : MonoBehaviour
{
    public static SkinManager instance;

    public List<Material> Skyboxs;

    public List<Texture2D> TunnelTextures;

    private string sky_skin_0 = string.Empty;
    private string tunnel_skin_0 = string.Empty;

    void Awake()
    {
        instance = this;
        oriSkinData();
        refreshCurrentSkin();
    }

    /// <summary>
    /// 初始化皮肤数据
    /// </summary>
    private void oriSkinData()
    {
        sky_skin_0 = Constants.sky_skin_ids[0];
        tunnel_skin_0 = Constants.tunnel_skin_ids[0];
        // The first skin of each kind is stored as 1 on every launch, so it always counts as
        // unlocked.
        PlayerPrefs.SetInt(sky_skin_0, 1);
        PlayerPrefs.SetInt(tunnel_skin_0, 1);
        Constants.current_using_skyskin = PlayerPrefs.GetString(Constants.SKY_SKIN, sky_skin_0);
        Constants.current_using_tunnelskin = PlayerPrefs.GetString(Constants.TUNNNEL_SKIN, tunnel_skin_0);
        // Unlock flags are keyed by skin id with a default of 0; the loop runs over the unlocked
        // array, so the id array must be at least as long.
        for (var i = 0; i < Constants.sky_skin_unlocked.Length; i++)
        {
            Constants.sky_skin_unlocked[i] = PlayerPrefs.GetInt(Constants.sky_skin_ids[i], 0);
        }
        for (var i = 0; i < Constants.tunnel_skin_unlocked.Length; i++)
        {
            Constants.tunnel_skin_unlocked[i] = PlayerPrefs.GetInt(Constants.tunnel_skin_ids[i], 0);
        }
    }



    /// <summary>
    /// 刷新当前使用皮肤
    /// </summary>
    public void refreshCurrentSkin()
    {
        Constants.current_using_skyskin = PlayerPrefs.GetString(Constants.SKY_SKIN, sky_skin_0);
        Constants.current_using_tunnelskin = PlayerPrefs.GetString(Constants.TUNNNEL_SKIN, tunnel_skin_0);
        // GetMaterial and GetTexture2D read the selection from PlayerPrefs, so a skin takes effect
        // only after its id has been saved there.
        RenderSettings.skybox = GetMaterial(Constants.current_using_skyskin);
        var tunnels = GameObject.Find("LevelManager").GetComponentsInChildren<LevelBlock>();
        for (var i = 0; i < tunnels.Length; i++)
        {
            tunnels[i].gameObject.GetComponent<MeshRenderer>().material.mainTexture = GetTexture2D(Constants.current_using_tunnelskin);
            // The default tunnel skin gets a cyan tint; any other skin gets white, so its texture
            // shows unchanged.
            if (PlayerPrefs.GetString(Constants.TUNNNEL_SKIN, tunnel_skin_0) == tunnel_skin_0)
            {
                tunnels[i].gameObject.GetComponent<MeshRenderer>().material.color = new Color32(0, 255, 244, 255);
            }
            else
            {
                tunnels[i].gameObject.GetComponent<MeshRenderer>().material.color = new Color32(255, 255, 255, 255);
            }
        }
    }

    /// <summary>
    /// 获取制定皮肤
    /// </summary>
    public Material GetMaterial(string name)
    {
        for (var i = 0; i < Constants.sky_skin_ids.Length; i++)
        {
            // Returns the Skyboxs entry at the index of the saved sky id, or null if no id
            // matches.
            if (Constants.sky_skin_ids[i] == PlayerPrefs.GetString(Constants.SKY_SKIN, sky_skin_0))
            {
                return Skyboxs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取指定皮肤
    /// </summary>
    public Texture2D GetTexture2D(string name)
    {
        for (var i = 0; i < Constants.tunnel_skin_ids.Length; i++)
        {
            if (Constants.tunnel_skin_ids[i] == PlayerPrefs.GetString(Constants.TUNNNEL_SKIN, tunnel_skin_0))
            {
                return TunnelTextures[i];
            }
        }
        return null;
    }
}
