/*
 * Builds per-product lookup tables in Start from parallel arrays in Constants and LanguageManager,
 * each keyed by product id. StartPay turns an id into a JSON PayInfo (name, description, price,
 * market alias, a timestamp order id and a callback target) and hands it to BillingAndroid, on
 * Android only. The Get*Amount methods return crystal and first-recharge item counts, or 0 for an
 * unknown id. Awake publishes the component as IAP.instance for other code to reach.
 */
using UnityEngine;
using System.Collections.Generic;
using VelnoLia.TunnelRush;
using System;
using AssemblyCSharp.ToTheFuture.Scripts;

public class IAP : MonoBehaviour 
{
	private static IAP _instance = null;
	public static IAP instance;

	/// <summary>
	/// Filled once in Start with one entry per product id. There is a separate alias table for each
	/// market variant.
	/// </summary>
	private Dictionary<string,string> names = new Dictionary<string,string>();
	private Dictionary<string,string> descs = new Dictionary<string,string>();
	private Dictionary<string,string> prices = new Dictionary<string, string>();
	private Dictionary<string,string> aliases = new Dictionary<string, string>();

	private Dictionary<string,string> aliases_telecom = new Dictionary<string, string>();
	private Dictionary<string,string> aliases_lenovo = new Dictionary<string, string>();
	private Dictionary<string,string> aliases_dangle = new Dictionary<string, string>();
	private Dictionary<string,string> aliases_yyh = new Dictionary<string, string>();
	private Dictionary<string,string> aliases_iapppay = new Dictionary<string, string>();
	private Dictionary<string,string> aliases_coolpad = new Dictionary<string, string>();
	private Dictionary<string,string> aliases_baidu = new Dictionary<string, string>();

	/// <summary>
	/// Crystal counts and first-recharge item counts per product id, read through the Get*Amount
	/// methods.
	/// </summary>
	private Dictionary<string,int> crystal_amounts = new Dictionary<string, int>();
	private Dictionary<string,int> acce_amounts = new Dictionary<string, int>();
	private Dictionary<string,int> boom_amounts = new Dictionary<string, int>();
	private Dictionary<string,int> redu_amounts = new Dictionary<string, int>();
	private Dictionary<string,int> spri_amounts = new Dictionary<string, int>();
	private Dictionary<string,int> move_amounts = new Dictionary<string, int>();

	void Awake()
	{
		IAP.instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		// Every array read here must be at least as long as Constants.product_ids, because index i
		// is used on each one. A duplicate id makes Dictionary.Add throw, which stops the loop and
		// leaves the later products unregistered.
		for (int i = 0; i < Constants.product_ids.Length; ++i) 
		{
			string id = Constants.product_ids [i];
			string name = LanguageManager.crystal_names [i];
			string desc = LanguageManager.crystal_descs [i];

			string price = string.Empty;

			// The price always comes from the Android price array, whatever the platform.
			price = Constants.product_android_prices [i];

			string alias = Constants.product_aliases [i];
			string aliasTelecom = Constants.product_aliases_telecom [i];
			string aliasLenvo = Constants.product_aliases_lenovo [i];
			string aliasDangle = Constants.product_aliases_dangle [i];
			string aliasYYH = Constants.product_aliases_yyh [i];
			string aliasiApppay = Constants.product_aliases_iapppay [i];
			string aliasCoolpad = Constants.product_aliases_coolpad [i];
			string aliasBaidu = Constants.product_aliases_baidu[i];

			int camount = Constants.product_crystal_amounts [i];
			int acamount = Constants.product_first_recharge_acce_amounts [i];
			int boomamount = Constants.product_first_recharge_boom_amounts [i];
			int redamount = Constants.product_first_recharge_redu_amounts [i];
			int spriamount = Constants.product_first_recharge_spri_amounts [i];
			int moveamount = Constants.product_first_recharge_move_amounts [i];

			this.names.Add (id, name);
			this.descs.Add (id, desc);
			this.prices.Add (id, price);
			this.aliases.Add (id, alias);

			this.aliases_telecom.Add(id,aliasTelecom);
			this.aliases_lenovo.Add(id,aliasLenvo);
			this.aliases_dangle.Add(id,aliasDangle);
			this.aliases_yyh.Add(id,aliasYYH);
			this.aliases_iapppay.Add(id,aliasiApppay);
			this.aliases_coolpad.Add(id,aliasCoolpad);
			this.aliases_baidu.Add(id,aliasBaidu);

			this.crystal_amounts.Add (id,camount);
			this.acce_amounts.Add (id, acamount);
			this.boom_amounts.Add (id, boomamount);
			this.redu_amounts.Add (id, redamount);
			this.spri_amounts.Add (id, spriamount);
			this.move_amounts.Add (id, moveamount);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void StartPay(string id)
	{
		// GetPayInfo indexes the tables directly, so an id that was not registered in Start throws
		// KeyNotFoundException before anything is sent. On platforms other than Android, the JSON
		// is built and logged but never sent.
		string payInfo = this.GetPayInfo (id);
		MyDebug.print ("payInfo is " + payInfo);
		if(Application.platform == RuntimePlatform.Android)
		{
			BillingAndroid.Instance.StartPay (payInfo);
		}
	}

	private string GetPayInfo(string id)
	{
		PayInfo pinfo = new PayInfo ();
		pinfo.id = id;
		pinfo.name = this.names [id];
		pinfo.desc = this.descs [id];
		pinfo.price = this.prices [id];
		pinfo.alias = this.GetAlias (id);
		// The order id is the local time down to the millisecond, with underscores between the
		// year, month, day, hour, minute, second and millisecond parts.
		pinfo.orderid = string.Format("{0:yyyy_MM_dd_HH_mm_ss_fff}", DateTime.Now);
		pinfo.callbackobj = Constants.iap_callback_obj;
		pinfo.callbackfun = Constants.iap_callback_fun;
		// The market comes from the Markets instance field, while GetAlias reads the copy saved in
		// PlayerPrefs. setMarket writes both.
		pinfo.market = Markets.Instance.getMarket ();
		string json = JsonUtility.ToJson (pinfo);
		return json;
	}
	
	/// <summary>
	/// Chooses the alias table by comparing the market saved under the PlayerPrefs key "market"
	/// against six market constants. Since the constants differ, at most one check matches, and any
	/// other market returns string.Empty. SDK_HAOYOU reads from the aliases_iapppay table.
	/// </summary>
	public string GetAlias(string id)
	{
		string alias = string.Empty;

		string market = PlayerPrefs.GetString ("market");

		if(market == Markets.SDK_TELECOM)
		{
			alias = this.aliases_telecom [id];
		}

		if(market == Markets.SDK_LENOVO)
		{
			alias = this.aliases_lenovo [id];
		}

		if(market == Markets.SDK_HAOYOU)
		{
			alias = this.aliases_iapppay [id];
		}

		if(market == Markets.SDK_COOLPAD)
		{
			alias = this.aliases_coolpad [id];
		}

		if(market == Markets.SDK_BAIDU)
		{
			alias = this.aliases_baidu [id];
		}

		if(market == Markets.SDK_YYH)
		{
			alias = this.aliases_yyh [id];
		}

		return alias;
	}

	/// <summary>
	/// Checking ContainsKey first means an unknown id, or a call made before Start, yields 0
	/// instead of throwing. The other Get*Amount methods follow the same pattern.
	/// </summary>
	public int GetCrystalAmount(string id)
	{
		if (this.crystal_amounts.ContainsKey (id)) {
			return this.crystal_amounts [id];
		}
		return 0;
	}

	public int GetAccAmount(string id)
	{
		if (this.acce_amounts.ContainsKey (id)) {
			return this.acce_amounts [id];
		}
		return 0;
	}

	public int GetBoomAmount(string id)
	{
		if (this.boom_amounts.ContainsKey (id)) {
			return this.boom_amounts [id];
		}
		return 0;
	}

	public int GetReduAmount(string id)
	{
		if (this.redu_amounts.ContainsKey (id)) {
			return this.redu_amounts [id];
		}
		return 0;
	}

	public int GetSpriAmount(string id)
	{
		if (this.spri_amounts.ContainsKey (id)) {
			return this.spri_amounts [id];
		}
		return 0;
	}

	public int GetMoveAmount(string id)
	{
		if (this.move_amounts.ContainsKey (id)) {
			return this.move_amounts [id];
		}
		return 0;
	}

	/// <summary>
	/// Dispatches by runtime platform. Anywhere else, including the editor, it only logs.
	/// </summary>
	public void ExitGame()
	{
		MyDebug.print ("IAP ExitGame()");
		if (Application.platform == RuntimePlatform.Android) 
		{
			BillingAndroid.Instance.ExitGame ();
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			BillingIos.Instance.ExitGame ();
		}
	}

	public void MoreGame()
	{
		if (Application.platform == RuntimePlatform.Android) 
		{
			BillingAndroid.Instance.MoreGame ();
		} 
	}

	/// <summary>
	/// The field names become the JSON keys that JsonUtility.ToJson writes in GetPayInfo, so
	/// renaming a field changes the payload the Android side receives.
	/// </summary>
	[Serializable]
	public class PayInfo
	{
		public string id;
		public string name;
		public string desc;
		public string price;
		public string alias;
		public string orderid;
		public string market;
		public string callbackobj;
		public string callbackfun;
	}

	/// <summary>
	/// Pairs a product id with a result string; [Serializable] lets JsonUtility map it.
	/// </summary>
	[Serializable]
	public class PayResult
	{
		public string id;
		public string result;
	}
}
