/*
 * Holds the current market name along with a set of market identifier constants. setMarket stores
 * the name in the instance field and also under the PlayerPrefs key "market", which IAP.GetAlias
 * reads back. getMarket returns only the field, so it stays null until setMarket has been called
 * during the session. useCustomExit is true for just one market constant.
 */
using UnityEngine;

public class Markets : MonoBehaviour {
	
	static Markets _instance = null;
	/// <summary>
	/// Returns one shared object created on first read, so a market set through it persists for the
	/// whole session.
	/// </summary>
	public static Markets Instance 
	{
		get
		{
			if(_instance == null) 
			{
				_instance = new Markets();
			}
			return _instance;
		}
	}
	
	public const string SDK_HUAWEI ="huawei";
	public const string SDK_OPPO ="oppo";
	public const string SDK_XIAOMI ="xiaomi";
	public const string SDK_UC ="uc";
	public const string SDK_VIVO ="vivo";
	public const string SDK_QIHOO ="qihoo";
	public const string SDK_4399 ="4399";
	public const string SDK_TELECOM ="telecom";
	public const string SDK_UNICOM ="unicom";
	public const string SDK_MOBILE ="mobile";
	public const string SDK_TENCENT ="tencent";
	public const string SDK_BAIDU ="baidu";
	public const string SDK_ALIYUN ="aliyun";
	public const string SDK_AORAYYH ="aorayyh";
	public const string SDK_LENOVO = "lenovo";
	public const string SDK_YYH = "yyh";
	public const string SDK_MEIZU = "meizu";
	public const string SDK_COOLPAD ="coolpad";
	public const string SDK_DANGLE = "dangle";
	public const string SDK_HAOYOU = "haoyou";
	public const string SDK_SAMSUNG = "samsung";
	public const string SDK_APPLE = "apple";

	/// <summary>
	/// Null until setMarket runs. It is never loaded from PlayerPrefs.
	/// </summary>
	private string market;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public string getMarket()
	{
		return market;
	}
	
	public void setMarket(string marketName)
	{
		MyDebug.print ("setMarket name = " + marketName);
		market = marketName;

		// Persisting the name here is what lets IAP.GetAlias choose a market alias table, and the
		// saved value carries over into later runs.
		PlayerPrefs.SetString ("market", marketName);
	}
	
	public bool useCustomExit()
	{
		bool use = false;

		if(market == Markets.SDK_OPPO)
		{
			use = true;
		}
		
		return use;
	}
}
