/*
 * Declares an empty WebRequest class and ExchangeReqParam, a plain holder for a name and a code
 * sent in an exchange request.
 */
using VelnoLia.TunnelRush;
using UnityEngine;
using LitJson;

namespace AssemblyCSharp.ToTheFuture.Scripts.Net
{
 	public class WebRequest
	{
		public WebRequest ()
		{
		} 
	}

	/***
	 * 发送兑换的数据
	 */
	public class ExchangeReqParam
	{
		public string name;//用户名
		public string code;//兑换码

		public ExchangeReqParam() {}
	}

}
