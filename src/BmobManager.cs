/*
 * Keeps one leaderboard row for this device on the Bmob service and reads rankings back. Awake
 * builds the static Rank keyed by the device identifier, and Update calls CheckAccount every
 * frame. While not LoginReady and not Connecting, CheckAccount either queries for a row with this
 * user_id or, once a query has found none, creates one from the local PlayerPrefs records. The
 * static flags Connecting, NeedLogin and LoginReady coordinate these asynchronous callbacks so
 * that only one request is outstanding at a time. Once LoginReady is set, UpdateNetData pushes
 * local records, GetRank pages through the table to find this player, and GetRankList fetches the
 * top 100.
 */
using UnityEngine;
using cn.bmob.api;
using System;
using System.Collections.Generic;
using cn.bmob.response;
using cn.bmob.io;
using cn.bmob.tools;
using cn.bmob.exception;
using AssemblyCSharp.ToTheFuture.Scripts;

public class BmobManager : MonoBehaviour
{
	public static BmobManager instance;
	public static BmobUnity Bmob;

	void Awake()
	{
		instance = this;
		rank = new Rank ();
		// The device identifier is the player's key; CheckAccount does nothing while it is empty.
		rank.user_id = SystemInfo.deviceUniqueIdentifier;
		Bmob = GetComponent<BmobUnity> ();
		BmobDebug.Register(print);
	}

	void Update()
	{
		CheckAccount ();
	}

	public static Rank rank;

	public void CheckAccount()
	{
		if (rank.user_id != string.Empty && LoginReady == false && Connecting == false) 
		{
			if (NeedLogin) 
			{
				LocalToNet ();
				// Set before sending, so the per-frame calls skip until the callback clears it.
				Connecting = true;
				Bmob.Create<Rank> (rank,
					(CreateCallbackData resp,BmobException exception) => 
					{
						Connecting = false;
						if(exception != null)
						{
							Debug.Log("创建用户出差");
							// Connecting is cleared first, so this retry passes the guard and
							// sends again at once.
							CheckAccount();
							return;
						}
						// The current tick count is stored under last_endless_bonus once the row
						// exists.
						PlayerPrefs.SetString (Constants.last_endless_bonus, DateTime.Now.Ticks.ToString ());
						rank.objectId = resp.objectId;
						LoginReady = true;
					}
				);
				// Cleared so that later passes query for the row instead of creating another one.
				NeedLogin = false;
			}
			else
			{
				Connecting = true;
				var query = new BmobQuery ();
				query.WhereEqualTo ("user_id", rank.user_id);
				Bmob.Find<Rank> (
					Rank.TABLENAME, query,
					(QueryCallbackData<Rank> resp, BmobException exception) => {
						Connecting = false;
						if (exception != null) {
							Debug.Log ("查询用户出cup");
							CheckAccount ();
							return;
						}
						if (resp.results.Count == 0) {
							// The next pass through CheckAccount creates the row.
							NeedLogin = true;
						}
						else {
							rank.objectId = resp.results [0].objectId;
							UpdateNetData (delegate {
								Debug.Log("Update net ready");
							});
							// Login is marked ready without waiting for the record upload to
							// finish.
							LoginReady = true;
						}
					}
				);
			}
		}
	}

	/// <summary>
	/// Records are sent as numbers, so the board orders them by value. Unset keys read as 0.
	/// </summary>
	public static void LocalToNet()
	{
		string[] names = Constants.classic_level_record_names;
		rank.simple_level_record = PlayerPrefs.GetFloat (names [0]);
		rank.normal_level_record = PlayerPrefs.GetFloat (names [1]);
		rank.hard_level_record = PlayerPrefs.GetFloat (names [2]);
		rank.endless_level_record = PlayerPrefs.GetFloat (names [3]);

		names = Constants.creative_level_record_names;
		rank.fly_level_record = PlayerPrefs.GetFloat (names [0]);
		rank.gravity_level_record = PlayerPrefs.GetFloat (names [1]);
		rank.special_level_record = PlayerPrefs.GetFloat (names [2]);
		rank.stone_level_record = PlayerPrefs.GetFloat (names [3]);
		rank.circle_level_record = PlayerPrefs.GetFloat (names [4]);
	}

	public static void UpdateNetData(Action action)
	{
		LocalToNet ();
		Bmob.Update<Rank> (rank,
			(UpdateCallbackData resp, BmobException exception) => 
			{
				if(exception != null)
				{
					Debug.Log("更新数据失败");
					return;
				}
				action();
			}
		);
	}

	public static int CurrentRank = -1;
	public static List<Rank> RankList;

	public static void GetRank(string IndexToST, int count, Action action)
	{
		if (LoginReady == false)
			return;

		// Callers see -1 until a page containing this player comes back.
		CurrentRank = -1;
		var query = new BmobQuery ();
		if (count != 0) {
			// count is a page number of 1000 rows, e.g. count 2 skips the first 2000.
			query.Skip (count * 1000);
		}
		query.OrderByDescending (IndexToST).Limit (1000);
		Bmob.Find<Rank> (
			Rank.TABLENAME, query, 
			(QueryCallbackData<Rank> resp, BmobException exception) =>
			{
				if(exception != null) 
				{
					Debug.Log("获取排名发生错误");
					return;
				}
				for(int i = 0; i < resp.results.Count; i++) 
				{
					if(resp.results[i].user_id == rank.user_id) 
					{
						// Position within the page plus the skipped rows, e.g. count 1 and i 4
						// give rank 1005.
						CurrentRank = i + 1 + count * 1000;
						if (GameObject.Find ("MainMenu")) {
							// The menu's rank text is only updated while the rank view's image is
							// visible (alpha not 0).
							if (OutlineRankView.instance.GetComponent<UnityEngine.UI.Image> ().color.a != 0) {
								OutlineRankView.instance.YourRankText.text = LanguageManager.your_rank + " " + CurrentRank.ToString ();
								action ();
							}
						}
						if (GameObject.Find ("RestartMenu")) {
							GameObject.Find ("RestartMenu").GetComponent<VelnoLia.TunnelRush.RestartMenu> ().BonusRankNum.text = CurrentRank.ToString ();
							GameObject.Find ("RestartMenu").GetComponent<VelnoLia.TunnelRush.RestartMenu> ().NormalRankNum.text = CurrentRank.ToString ();
							action ();
						}
						return ;
					}
				}
				// The player is not on this page, so the next page is searched; a page that is not
				// full is the last one.
				if (resp.results.Count == 1000)
					GetRank(IndexToST, count + 1, action);
			}
		);
	}

	public static void GetRankList(string target, Action action)
	{
		if (LoginReady == false)
			return;
		var query = new BmobQuery ();
		query.OrderByDescending (target).Limit (100);
		Bmob.Find<Rank> (
			Rank.TABLENAME, query, 
			(QueryCallbackData<Rank> resp, BmobException exception) =>
			{
				if(exception != null) 
				{
					Debug.Log("获取排行榜发生错误");
					return;
				}
				// The whole list is replaced by the latest top 100.
				RankList = resp.results;
				action();
			}
		);
	}

	public static bool NeedLogin;
	public static bool LoginReady;
	public static bool Connecting;
}
