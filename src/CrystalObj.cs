/*
 * Collects a crystal. It shows the gain message with Constants.bonus_per_crystal, starts
 * GameManager's BeginTipStop coroutine, and adds the bonus both to this run's TotalCrystalGet and
 * to the stored crystal total before destroying the object.
 */
using UnityEngine;
using AssemblyCSharp.ToTheFuture.Scripts;
using VelnoLia;
using VelnoLia.TunnelRush;

public class CrystalObj : MonoBehaviour
{
    public void MakeEffect()
    {
        string prefix = string.Format(LanguageManager.gain_crystal, Constants.bonus_per_crystal.ToString());
        GameObject.Find("InfoPopup").GetComponent<InfoPopup>().ShowMessage(prefix, 2f, 0.3f);
        GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine(GameObject.Find("GameManager").GetComponent<GameManager>().BeginTipStop());
        GameObject.Find("GameManager").GetComponent<GameManager>().TotalCrystalGet += Constants.bonus_per_crystal;
        // An unset key reads 0, so the first crystal stores exactly the bonus.
        PlayerPrefs.SetInt("crystal", PlayerPrefs.GetInt("crystal") + Constants.bonus_per_crystal);
        DestroyImmediate(gameObject);
    }
}
