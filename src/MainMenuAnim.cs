/*
 * Builds the main menu's opening animation and its About overlay. Awake caches the child widgets
 * and keeps each button's resting position and the About panel's scale. It then shifts the buttons
 * left and runs the logo tween. When the logo tween finishes, loadAnim slides and fades the
 * buttons back into place one after another. The public methods are button handlers that open and
 * close the overlay, open more games or show the rank view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class MainMenuAnim : MonoBehaviour {
	private Image LogoImage;
	/// <summary>
	/// Indices 0 to 3 hold the Start, Shop, Exchange and Exit resting positions in that order, and
	/// loadAnim reads them by index.
	/// </summary>
	private List<Vector3> ButtonCGOriPos = new List<Vector3>();
	private CanvasGroup StartButtonCG;
	private CanvasGroup ShopButtonCG;
	private CanvasGroup ExchangeButtonCG;
	private CanvasGroup ExitButtonCG;
	private Button About;
	private Button MoreGame;
	private Image AboutView;
	private Image AboutViewPanel;
	private Vector3 AboutViewPanelScale;
	// Use this for initialization

	void Awake () {
		LogoImage = transform.Find("Panel/LogoImage").GetComponent<Image>();
		StartButtonCG = transform.Find("Panel/StartButton").GetComponent<CanvasGroup>();
		ShopButtonCG = transform.Find("Panel/ShopButton").GetComponent<CanvasGroup>();
		ExchangeButtonCG = transform.Find("Panel/ExchangeButton").GetComponent<CanvasGroup>();
		ExitButtonCG = transform.Find("Panel/ExitButton").GetComponent<CanvasGroup>();
		About = transform.Find("About").GetComponent<Button>();
		MoreGame = transform.Find("MoreGame").GetComponent<Button>();
		AboutView = transform.Find("AboutView").GetComponent<Image>();
		AboutViewPanel = transform.Find("AboutView/AboutViewPanel").GetComponent<Image>();
		// The designed scale is saved before the panel is collapsed to zero, so that
		// ShowAboutMessage can grow it back to the right size.
		AboutViewPanelScale = AboutViewPanel.transform.localScale;
		AboutViewPanel.transform.localScale = Vector3.zero;
		

		ButtonCGOriPos.Add (StartButtonCG.transform.localPosition);
		ButtonCGOriPos.Add (ShopButtonCG.transform.localPosition);
		ButtonCGOriPos.Add (ExchangeButtonCG.transform.localPosition);
		ButtonCGOriPos.Add (ExitButtonCG.transform.localPosition);

		// Each button starts 100 units left of its resting spot, and loadAnim moves it back.
		StartButtonCG.transform.localPosition -= new Vector3(100, 0, 0);
		ShopButtonCG.transform.localPosition -= new Vector3(100, 0, 0);
		ExchangeButtonCG.transform.localPosition -= new Vector3(100, 0, 0);
		ExitButtonCG.transform.localPosition -= new Vector3(100, 0, 0);

		LogoImage.transform.DOScale (0.6f * Vector3.one, 0.6f);
		// loadAnim runs only after the 0.6 s logo move completes, so the buttons appear after the
		// logo settles.
		LogoImage.transform.DOLocalMove (new Vector3 (0, 115, 0), 0.6f).OnComplete (() => {
			loadAnim();
		});
		// GetInt returns 0 for a missing key, so the bonus is granted when the flag has not been
		// saved yet; setting the flag to 1 afterwards makes it one-time.
		if(PlayerPrefs.GetInt(AssemblyCSharp.ToTheFuture.Scripts.Constants.BOOL_BONUS_CRYSTAL_FIRST_LANUCH) == 0){
			PlayerPrefs.SetInt("crystal",PlayerPrefs.GetInt("crystal") + AssemblyCSharp.ToTheFuture.Scripts.Constants.bonus_first_launch);
			PlayerPrefs.SetInt(AssemblyCSharp.ToTheFuture.Scripts.Constants.BOOL_BONUS_CRYSTAL_FIRST_LANUCH,1);
		}
	}

	void loadAnim() {
		StartButtonCG.DOFade (1, 0.3f);
		// Each button's tweens start in the previous button's OnComplete, giving four 0.3 s steps,
		// about 1.2 s in total.
		StartButtonCG.transform.DOLocalMove (ButtonCGOriPos[0], 0.3f).OnComplete (() => {
			ShopButtonCG.DOFade (1, 0.3f);
			ShopButtonCG.transform.DOLocalMove (ButtonCGOriPos[1], 0.3f).OnComplete (() => {
				ExchangeButtonCG.DOFade (1, 0.3f);
				ExchangeButtonCG.transform.DOLocalMove (ButtonCGOriPos[2], 0.3f).OnComplete (() => {
					ExitButtonCG.DOFade (1, 0.3f);
					ExitButtonCG.transform.DOLocalMove (ButtonCGOriPos[3], 0.3f);
				});
			});
		});
	}

	public void ShowAboutMessage() {

		Debug.Log ("AboutMessage");
		// Raycasts are enabled at once so the overlay catches clicks while it fades; the panel
		// then overshoots to 1.1 times its scale in 0.3 s and settles back in 0.1 s.
		AboutView.GetComponent<CanvasGroup>().blocksRaycasts = true;
		AboutView.GetComponent<CanvasGroup>().alpha = 1;
		AboutView.DOFade (0.6f, 0.5f);
		AboutViewPanel.transform.DOScale (1.1f * AboutViewPanelScale, 0.3f).OnComplete(() => {
			AboutViewPanel.transform.DOScale (AboutViewPanelScale, 0.1f);
		});

	}

	public void ExitAboutMessage() {

		Debug.Log ("ExitMessage");
		// Raycasts are turned off before the fade, so clicks reach the menu while the overlay
		// fades out; the panel bumps to 1.1 times its scale, then shrinks to zero.
		AboutView.GetComponent<CanvasGroup>().blocksRaycasts = false;
		AboutView.DOFade (0, 0.5f).OnComplete(() => {
			AboutView.GetComponent<CanvasGroup>().alpha = 0;
		});
		AboutViewPanel.transform.DOScale (1.1f * AboutViewPanelScale, 0.1f).OnComplete(() => {
			AboutViewPanel.transform.DOScale (Vector3.zero, 0.3f);
		});

	}

	public void GoShopForMoreGame(){
		BillingAndroid.Instance.MoreGame();
	}

	public void ShowRank(){
		VelnoLia.SoundManager.PlaySfx("ButtonPress");
		OutlineRankView.instance.Show();
	}
}
