/*
 * Loads all player-facing text once from the GameText JSON in Resources and exposes it as static
 * fields that menus, views and GameManager read directly. On first access to any member, the
 * static initializer parses the asset into a GameText object and copies each of its members into a
 * field of the same name, so reassigning one field changes nothing else. Some entries are format
 * strings or unit suffixes that callers combine with numbers.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// The game's texts, read once from Resources/GameText into GameText with LitJson.
/// </summary>
public static class LanguageManager
{
	/// <summary>
	/// This must stay above every other field, because static initializers run in textual order and
	/// the fields below read text. If the asset is missing, Resources.Load gives null and the .text
	/// access throws inside the type initializer, so every later use of LanguageManager throws
	/// TypeInitializationException.
	/// </summary>
	static readonly GameText text = JsonMapper.ToObject<GameText>(Resources.Load<TextAsset>("GameText").text);

	//--------
	//Names and descriptions, one entry per item
	//--------
	public static string[] crystal_names = text.crystal_names;
	public static string[] crystal_descs = text.crystal_descs;
	public static string[] ball_names = text.ball_names;
	public static string[] ball_descs = text.ball_descs;
	public static string[] ball_roles = text.ball_roles;
	public static string[] classic_level_names = text.classic_level_names;
	public static string[] classic_level_descs = text.classic_level_descs;
	public static string[] creative_level_names = text.creative_level_names;
	public static string[] creative_level_descs = text.creative_level_descs;
	public static string[] bonus_level_names = text.bonus_level_names;
	public static string[] bonus_level_descs = text.bonus_level_descs;
	public static string[] sky_skin_names = text.sky_skin_names;
	public static string[] sky_skin_descs = text.sky_skin_descs;
	public static string[] tunnel_skin_names = text.tunnel_skin_names;
	public static string[] tunnel_skin_descs = text.tunnel_skin_descs;

	//--------
	//Shop and purchase
	//--------
	public static string Buy = text.Buy;
	public static string CanUse = text.CanUse;
	public static string HasOwn = text.HasOwn;
	public static string HasNotOwn = text.HasNotOwn;
	public static string HasReachedMaxValue = text.HasReachedMaxValue;
	public static string OtherBallIsUsing = text.OtherBallIsUsing;
	public static string PurchaseConfirm = text.PurchaseConfirm;
	/// <summary>
	/// GameManager.OnPayResult shows this after a purchase is granted, and PurchaseFailed for any
	/// result other than success.
	/// </summary>
	public static string PurchaseSuccess = text.PurchaseSuccess;
	public static string PurchaseFailed = text.PurchaseFailed;
	public static string ongame_bought_tip = text.ongame_bought_tip;
	public static string crystal_name = text.crystal_name;
	public static string crystal_role = text.crystal_role;
	public static string crystal_insufficient = text.crystal_insufficient;
	public static string bool_cost = text.bool_cost;
	public static string unlock = text.unlock;
	public static string unlock_success = text.unlock_success;
	public static string ticket = text.ticket;
	public static string unit = text.unit;

	//--------
	//Continue menu
	//--------
	public static string ContinueTitle = text.ContinueTitle;
	public static string ContinueDesc1 = text.ContinueDesc1;
	public static string ContinueDescSuffix = text.ContinueDescSuffix;
	public static string ContinueBuy = text.ContinueBuy;

	//--------
	//In game
	//--------
	public static string Go = text.Go;
	public static string Trigger = text.Trigger;
	public static string StoreInBag = text.StoreInBag;
	public static string Launch = text.Launch;
	/// <summary>
	/// A unit suffix: OutlineRankView rounds a distance up and appends this, so 123.2 becomes 124
	/// followed by this text.
	/// </summary>
	public static string Meter = text.Meter;
	public static string MeterPerSecond = text.MeterPerSecond;
	/// <summary>
	/// A format string: TodayLoginBonusView fills {0} with its bonus, 50 by default, and any index
	/// above {0} would throw FormatException.
	/// </summary>
	public static string gain_crystal = text.gain_crystal;
	/// <summary>
	/// GameManager formats {0} with the section count after incrementing it, so the first section
	/// passed in a run shows 1.
	/// </summary>
	public static string passing_level = text.passing_level;

	//--------
	//Levels and records
	//--------
	public static string have_passing = text.have_passing;
	public static string no_passing = text.no_passing;
	public static string no_record = text.no_record;
	public static string best_record = text.best_record;
	public static string your_rank = text.your_rank;
	/// <summary>
	/// OutlineRankView puts this placeholder in its rank text while the leaderboard request is
	/// still running.
	/// </summary>
	public static string being_geting = text.being_geting;

	//--------
	//Exchange code, login, network
	//--------
	public static string exchange_success = text.exchange_success;
	public static string exchange_code_empty = text.exchange_code_empty;
	public static string exchange_code_short = text.exchange_code_short;
	public static string exchange_code_long = text.exchange_code_long;
	public static string login_success = text.login_success;
	public static string login_failed = text.login_failed;
	public static string some_error = text.some_error;

	//--------
	//Share
	//--------
	public static string bonus = text.bonus;
	public static string cutSuccessAndBonus = text.cutSuccessAndBonus;
	public static string share_title = text.share_title;
	public static string share_desc = text.share_desc;
}
