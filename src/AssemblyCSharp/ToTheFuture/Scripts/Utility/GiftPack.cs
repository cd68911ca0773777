/*
 * A plain data holder for a gift pack, with its text fields, begin and end times kept as strings,
 * and an int amount. The nested Code type holds an index, a key and a used flag.
 */
using UnityEngine;

namespace AssemblyCSharp.ToTheFuture.Scripts.Utility
{
	public class GiftPack
	{
		public string name;//发礼包名称
		public string code;//兑换码
		public string description;//礼包介绍
		public string gameName;//游戏名称
		public string marketName;//市场名称
		public string useway;//使用方式

		public string beginTime;
		public string endTime;

		public int amount;

		public class Code
		{
			public int index;
			public string key;
			public bool bUsed;
		}

	}
}
