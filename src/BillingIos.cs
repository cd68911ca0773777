/*
 * iOS counterpart of the billing singleton. Its StartPay and ExitGame bodies are empty, so calls
 * routed here do nothing.
 */
using UnityEngine;

public class BillingIos : IBilling {

	private static BillingIos _instance = null;

	public BillingIos()
	{
	}

	public static BillingIos Instance
	{
		get{
			if (_instance == null) 
			{
				_instance = new BillingIos ();
			}
			
			return _instance;
		}
	}

	public void StartPay(string jsonString)
	{
	}	

	public void ExitGame()
	{
	}

}
