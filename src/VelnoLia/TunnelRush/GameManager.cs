using System.Collections;
using UnityEngine;
using AssemblyCSharp.ToTheFuture.Scripts;
using AssemblyCSharp.ToTheFuture.Scripts.Net;
using VelnoLia.SimpleTween;

namespace VelnoLia.TunnelRush {
	/// <summary>
	/// The game's controller on the object named "GameManager": the menus' buttons, starting and
	/// ending a run, sections, bonus-level time, pickups, and the device's channel and pay answers.
	/// </summary>
	public class GameManager : MonoBehaviour {

		public enum GameState { Stopped, Playing, Paused }

		public static LevelManager LevelManager;
		public static PlayerControl Player;
		/// <summary>The record of the level being played.</summary>
		public static float RecordDistance;
		public static AdvertMode AdvertMode = AdvertMode.None;
		static GameManager instance;

		public static GameState CurrentState {
			get { return instance != null ? instance.state : GameState.Stopped; }
		}

		public GameState state = GameState.Stopped;

		[Tooltip("The five ball pickups in bag order")]
		public GameObject[] ballPrefabs;
		public GameObject crystalPrefab;
		[Tooltip("Metres between pickups in a normal run and in a bonus level")]
		public float pickupSpacing = 300f;
		public float bonusPickupSpacing = 40f;
		[Tooltip("Seconds that a bonus level lasts")]
		public float bonusLevelTime = 30f;

		// Set by LevelManager.StartGame for the level being started.
		public bool FlagItemsInBag;
		public bool FlagInsCrystal;
		public bool SpecialTimeFlag;
		public bool StoneFlag;

		public float TimerForBonusLevel;
		public int TotalCrystalGet;
		/// <summary>Sections passed in this run; -1 when not counted: the endless level, or no run.</summary>
		public int currentPassedSection = -1;
		/// <summary>One play each per ticket bought.</summary>
		public bool CanPlayCrystalLevel;
		public bool CanPlayBallBonusLevel;

		int levelIndex;
		int panelIndex;
		/// <summary>Where the next pickup goes: metres along the tunnel from the run's start.</summary>
		float nextPickup;
		bool awaitingContinue;
		HUD hud;
		ContinueMenu continueMenu;
		RestartMenu restartMenu;
		LevelChooseMenu levelChooseMenu;
		ShopMenu shopMenu;
		ExchangeMenu exchangeMenu;
		CanvasGroup mainMenu;
		CanvasGroup flash;

		void Awake () {
			instance = this;
			LevelManager = FindObjectOfType<LevelManager> ();
			Player = FindObjectOfType<PlayerControl> ();
			hud = FindObjectOfType<HUD> ();
			continueMenu = FindObjectOfType<ContinueMenu> ();
			restartMenu = FindObjectOfType<RestartMenu> ();
			levelChooseMenu = FindObjectOfType<LevelChooseMenu> ();
			shopMenu = FindObjectOfType<ShopMenu> ();
			exchangeMenu = FindObjectOfType<ExchangeMenu> ();
			mainMenu = GameObject.Find ("MainMenu").GetComponent<CanvasGroup> ();
			flash = GameObject.Find ("Flash").GetComponent<CanvasGroup> ();
			flash.alpha = 0f;
			Web.Instance.Init ();
		}

		void Update () {
			if (state != GameState.Playing) {
				return;
			}
			bool bonusLevel = FlagInsCrystal || FlagItemsInBag;
			if (bonusLevel) {
				TimerForBonusLevel -= Time.deltaTime;
				if (TimerForBonusLevel <= 0f) {
					EndRun ();
					return;
				}
			}
			SpawnPickup (bonusLevel ? bonusPickupSpacing : pickupSpacing);
		}

		/// <summary>
		/// Puts the next pickup in the player's lane at its own place along the tunnel, one per
		/// spacing, on the block that holds that place, so it travels with the block. While the
		/// tunnel does not reach that place yet (a SectionBreak holds it), the pickup waits.
		/// The crystal bonus level gives crystals; the other levels give balls, except those that
		/// hide the bag.
		/// </summary>
		void SpawnPickup (float spacing) {
			if (!FlagInsCrystal && !FlagItemsInBag && !BagView.instance.gameObject.activeSelf) {
				return;
			}
			float z = nextPickup - LevelManager.TotalDistance;
			foreach (LevelBlock block in LevelManager.GetComponentsInChildren<LevelBlock> ()) {
				float start = block.transform.position.z;
				if (z < start || z >= start + block.BlockLength) {
					continue;
				}
				GameObject prefab = FlagInsCrystal ? crystalPrefab : ballPrefabs [Random.Range (0, ballPrefabs.Length)];
				GameObject pickup = Instantiate (prefab);
				pickup.transform.SetParent (block.transform);
				Vector3 lane = Player.transform.position;
				pickup.transform.position = new Vector3 (lane.x, lane.y, z);
				nextPickup += spacing;
				return;
			}
		}

		//------ Main menu ------

		public void OnStartButton () {
			SoundManager.PlaySfx ("ButtonPress");
			ShowMainMenu (false);
			levelChooseMenu.Show (0.3f);
			levelChooseMenu.refreshUI ();
		}

		public void OnShopButton () {
			SoundManager.PlaySfx ("ButtonPress");
			ShowMainMenu (false);
			shopMenu.Show (0.3f);
			shopMenu.refreshUI ();
		}

		public void OnExchangeButton () {
			SoundManager.PlaySfx ("ButtonPress");
			exchangeMenu.Show (0.3f, TransitionDirection.Dialog);
		}

		/// <summary>Back to the main menu from any screen.</summary>
		public void OnCloseExchangeMenu () {
			levelChooseMenu.Hide (0.3f);
			shopMenu.Hide (0.3f);
			exchangeMenu.Hide (0.3f);
			restartMenu.Hide (0.3f);
			ShowMainMenu (true);
		}

		public void OnExitButton () {
			SoundManager.PlaySfx ("ButtonPress");
			if (Markets.Instance.useCustomExit ()) {
				IAP.instance.ExitGame ();
			} else {
				Application.Quit ();
			}
		}

		void ShowMainMenu (bool shown) {
			mainMenu.alpha = shown ? 1f : 0f;
			mainMenu.blocksRaycasts = shown;
		}

		//------ A run ------

		/// <summary>Starts the level that DetailView holds.</summary>
		public void OnStartGamePressed () {
			levelIndex = DetailView.instance.switcjSJ;
			panelIndex = DetailView.instance.switchBoughtIndexIndex;
			StartRun ();
		}

		public void OnRestartButton () {
			SoundManager.PlaySfx ("ButtonPress");
			if (panelIndex == 2) {
				// Each bonus play needs its own ticket.
				restartMenu.Hide (0.3f);
				levelChooseMenu.Show (0.3f);
				levelChooseMenu.refreshUI ();
				return;
			}
			StartRun ();
		}

		void StartRun () {
			FlagItemsInBag = FlagInsCrystal = SpecialTimeFlag = StoneFlag = false;
			awaitingContinue = false;
			Time.timeScale = 1f;
			levelChooseMenu.Hide (0.3f);
			restartMenu.Hide (0.3f);
			ShowMainMenu (false);
			BagView.instance.gameObject.SetActive (true);
			BagView.instance.runningFlag = false;
			LineColorView.instance.effectReset ();
			Player.acBallUsingFlag = Player.reBallUsingFlag = Player.spBallUsingFlag = false;
			Player.movBallUsingFlag = Player.GravityOpenFlag = false;
			Player.Reset ();
			Player.transform.localPosition = 8f * Vector3.down;
			Player.InsideTunnel = true;
			Camera.main.GetComponent<CameraLookAhead> ().InsideTunnel = true;

			LevelManager.StartGame (levelIndex, Constants.level_panels [panelIndex]);

			string recordKey = RecordKey ();
			RecordDistance = recordKey == null ? 0f : PlayerPrefs.GetFloat (recordKey);
			currentPassedSection = panelIndex == 0 && levelIndex == 3 ? -1 : 0;
			TotalCrystalGet = 0;
			TimerForBonusLevel = bonusLevelTime;
			nextPickup = FlagInsCrystal || FlagItemsInBag ? bonusPickupSpacing : pickupSpacing;
			state = GameState.Playing;
			hud.Show ();
		}

		string RecordKey () {
			if (panelIndex == 0) {
				return Constants.classic_level_record_names [levelIndex];
			}
			return panelIndex == 1 ? Constants.creative_level_record_names [levelIndex] : null;
		}

		public void PauseGame () {
			if (state == GameState.Playing) {
				state = GameState.Paused;
				Time.timeScale = 0f;
			}
		}

		public void ResumeGame () {
			if (state == GameState.Paused) {
				state = GameState.Playing;
				Time.timeScale = 1f;
			}
		}

		/// <summary>A short stop while a pickup's tip shows.</summary>
		public IEnumerator BeginTipStop () {
			if (state != GameState.Playing) {
				yield break;
			}
			Time.timeScale = 0f;
			yield return new WaitForSecondsRealtime (0.5f);
			if (state == GameState.Playing) {
				Time.timeScale = 1f;
			}
		}

		public void addCurrentSectionAndTip () {
			currentPassedSection++;
			ShowInfo (string.Format (LanguageManager.passing_level, currentPassedSection));
		}

		public void passTheLevel () {
			if (panelIndex == 0) {
				PlayerPrefs.SetInt (Constants.classic_level_finished_names [levelIndex], 1);
			} else if (panelIndex == 1) {
				PlayerPrefs.SetInt (Constants.creative_level_finished_names [levelIndex], 1);
			}
			ShowInfo (LanguageManager.have_passing);
			EndRun ();
		}

		/// <summary>A crash: the run stops and the continue dialog opens.</summary>
		public static void OnGameContinue () {
			if (instance.state != GameState.Playing) {
				return;
			}
			instance.state = GameState.Stopped;
			instance.awaitingContinue = true;
			// The run stands still behind the dialog, so its distance is the distance of the crash.
			Time.timeScale = 0f;
			instance.hud.Hide ();
			instance.continueMenu.Show (0.3f, TransitionDirection.Dialog);
		}

		public void OnContinueButton () {
			SoundManager.PlaySfx ("ButtonPress");
			OnContinuePayCrystal (Constants.product_ids [6]);
		}

		public void OnNoContinueButton () {
			SoundManager.PlaySfx ("ButtonPress");
			awaitingContinue = false;
			continueMenu.Hide (0.3f);
			EndRun ();
		}

		/// <summary>The results: a better distance becomes the level's record.</summary>
		void EndRun () {
			state = GameState.Stopped;
			currentPassedSection = -1;
			Time.timeScale = 1f;
			hud.Hide ();
			string recordKey = RecordKey ();
			float distance = LevelManager.TotalDistance;
			if (recordKey != null && distance > PlayerPrefs.GetFloat (recordKey)) {
				PlayerPrefs.SetFloat (recordKey, distance);
				RecordDistance = distance;
			}
			// RestartMenu reads the level from DetailView, which a crystal pack bought in the run overwrites.
			DetailView.instance.switchBoughtIndexIndex = panelIndex;
			DetailView.instance.switcjSJ = levelIndex;
			restartMenu.Show (0.3f, TransitionDirection.ZoomIn);
		}

		//------ Purchases and the device ------

		public void OnContinuePayCrystal (string productId) {
			IAP.instance.StartPay (productId);
		}

		/// <summary>The device's answer to a purchase: grants what IAP lists for the product when paid.</summary>
		public void OnPayResult (string json) {
			IAP.PayResult result = JsonUtility.FromJson<IAP.PayResult> (json);
			if (result.result != "success") {
				ShowInfo (LanguageManager.PurchaseFailed);
				return;
			}
			string id = result.id;
			AddPref ("crystal", IAP.instance.GetCrystalAmount (id));
			AddPref ("acce_ball", IAP.instance.GetAccAmount (id));
			AddPref ("boom_ball", IAP.instance.GetBoomAmount (id));
			AddPref ("redu_ball", IAP.instance.GetReduAmount (id));
			AddPref ("spri_ball", IAP.instance.GetSpriAmount (id));
			AddPref ("move_ball", IAP.instance.GetMoveAmount (id));
			if (id == Constants.product_ids [5]) {
				PlayerPrefs.SetInt ("first_recharge", 1);
				if (FirstPayView.instance) {
					FirstPayView.instance.CheckIfBought ();
				}
			} else if (id == Constants.product_ids [6] && awaitingContinue) {
				awaitingContinue = false;
				continueMenu.Hide (0.3f);
				Player.Revive ();
				Time.timeScale = 1f;
				state = GameState.Playing;
				hud.Show ();
			} else if (id == Constants.product_ids [7]) {
				CanPlayCrystalLevel = true;
			} else if (id == Constants.product_ids [8]) {
				CanPlayBallBonusLevel = true;
			}
			ShowInfo (LanguageManager.PurchaseSuccess);
			shopMenu.refreshUI ();
			levelChooseMenu.refreshUI ();
			BagView.instance.refreshUI ();
			PayYourMoneyView.instance.refreshUI ();
		}

		static void AddPref (string key, int amount) {
			PlayerPrefs.SetInt (key, PlayerPrefs.GetInt (key) + amount);
		}

		/// <summary>The device tells the game its market channel at start.</summary>
		public void SetMarket (string market) {
			Markets.Instance.setMarket (market);
		}

		//------ Shared views ------

		public static void FlashScreen (float time) {
			CanvasGroup overlay = instance.flash;
			SimpleTweener.AddTween (() => 1f, x => overlay.alpha = x, 0f, time);
		}

		public static void ShowInfo (string text) {
			GameObject.Find ("InfoPopup").GetComponent<InfoPopup> ().ShowMessage (text, 2f, 0.3f);
		}
	}
}
