/*
 * Holds the game's fixed tables as parallel arrays read by one shared index, plus a few mutable
 * statics that record which level panel, shop tab, skin panel and skins are current. Several
 * arrays are derived when the type initialises: Keys appends a suffix to each id to make per-level
 * key names, and Codes numbers every product for each channel. Static initialisers run top to
 * bottom, so each derived field must stay below the array it reads. The callback names at the end
 * name the scene objects and methods the device answers to.
 */
using System;

namespace AssemblyCSharp.ToTheFuture.Scripts
{
	/// <summary>
	/// The game's fixed tables and the few values that the menus share while the game runs. Every
	/// product_* array has one entry per product id, in the order of product_ids.
	/// </summary>
	public static class Constants
	{
		//------ PlayerPrefs keys and rewards ------
		public const string BOOL_BONUS_CRYSTAL_FIRST_LANUCH = "bonus_crystal_first_launch";
		public const string SKY_SKIN = "sky_skin";
		public const string TUNNNEL_SKIN = "tunnel_skin";
		public const string last_endless_bonus = "last_endless_bonus";
		public const int bonus_first_launch = 200;
		public const int bonus_per_crystal = 10;
		public const int share_bonus = 50;

		//------ Levels: buttons are named ID_Level and sit directly under the panel named level_panels[i] ------
		public static string[] level_panels = { "OriLevelList", "CreateList", "BonusList" };
		/// <summary>
		/// Starts on the first panel, the classic list. It reads level_panels, which is why it sits
		/// below it.
		/// </summary>
		public static string CurrentOpenLevelPanel = level_panels [0];

		public static string[] classic_level_ids = { "simple", "normal", "hard", "noEnd" };
		/// <summary>
		/// Prices and per-500ms bonuses follow classic_level_ids by index: the hard level, index 2,
		/// costs 600 and pays 20.
		/// </summary>
		public static int[] classic_level_prices = { 0, 300, 600, 1000 };
		public static int[] classic_bonus_per_500ms = { 10, 15, 20, 15 };
		/// <summary>
		/// Keys turns simple into simple_level_locked, and so on for each id, in id order.
		/// </summary>
		public static string[] classic_level_locked = Keys (classic_level_ids, "_level_locked");
		public static string[] classic_level_finished_names = Keys (classic_level_ids, "_level_finished");
		public static string[] classic_level_record_names = Keys (classic_level_ids, "_level_record");
		/// <summary>
		/// Written out rather than derived: the last entry is endless_level_record while the id is
		/// noEnd, so it differs from classic_level_record_names[3].
		/// </summary>
		public static string[] classic_bmob_keys = { "simple_level_record", "normal_level_record", "hard_level_record", "endless_level_record" };

		public static string[] creative_level_ids = { "fly", "gravity", "special", "stone", "circle" };
		public static int[] creative_level_prices = { 0, 0, 500, 800, 1200 };
		public static string[] creative_level_locked = Keys (creative_level_ids, "_level_locked");
		public static string[] creative_level_finished_names = Keys (creative_level_ids, "_level_finished");
		public static string[] creative_level_record_names = Keys (creative_level_ids, "_level_record");
		/// <summary>
		/// Unlike the classic keys, the creative record keys equal creative_level_record_names
		/// entry for entry.
		/// </summary>
		public static string[] creative_bmob_keys = Keys (creative_level_ids, "_level_record");

		public static string[] bonus_level_ids = { "crystalBonus", "ballBonus" };

		//------ Shop ------
		public const int shop_tab_item = 0;
		public const int shop_tab_skin = 1;
		public const int shop_tab_crystal = 2;
		public static int current_shop_tab = shop_tab_item;
		/// <summary>
		/// This is the same array object as BallMessage.BALLCOST, not a copy, so a change through
		/// either name shows in both.
		/// </summary>
		public static int[] ball_costs = BallMessage.BALLCOST;

		//------ Skins: an id is also its tile's name and its PlayerPrefs key ------
		public const string sky_skin_panel = "sky";
		public const string tunnel_skin_panel = "tunnel";
		public static string current_open_skin_panel = sky_skin_panel;
		public static string[] sky_skin_ids = { "sky001", "sky002", "sky003", "sky004", "sky005", "sky006" };
		public static int[] sky_skin_prices = { 0, 200, 300, 400, 500, 800 };
		/// <summary>
		/// One zeroed flag slot per sky skin id; the tunnel array below is sized 9 to match its
		/// nine ids.
		/// </summary>
		public static int[] sky_skin_unlocked = new int[6];
		/// <summary>
		/// Both current skins start on their first id.
		/// </summary>
		public static string current_using_skyskin = sky_skin_ids [0];
		public static string[] tunnel_skin_ids = { "tunnel001", "tunnel002", "tunnel003", "tunnel004", "tunnel005", "tunnel006", "tunnel007", "tunnel008", "tunnel009" };
		public static int[] tunnel_skin_prices = { 0, 150, 200, 250, 300, 400, 500, 600, 800 };
		public static int[] tunnel_skin_unlocked = new int[9];
		public static string current_using_tunnelskin = tunnel_skin_ids [0];

		//------ Products: 0-4 crystal packs, 5 first recharge, 6 continue, 7-8 bonus level tickets, 9-13 balls in bag order ------
		public static string[] product_ids = {
			"crystal_100", "crystal_300", "crystal_700", "crystal_1000", "crystal_2000", "first_recharge", "continue_game",
			"ticket_crystal_level", "ticket_ball_level", "acce_ball", "boom_ball", "redu_ball", "spri_ball", "move_ball" };
		public static string[] product_android_prices = { "2", "4", "6", "12", "20", "10", "2", "4", "4", "2", "2", "2", "2", "2" };
		/// <summary>
		/// Index 5, the first recharge, gives 500 crystals and, by the five rows below, 3 of each
		/// ball. Indexes 9 to 13 each give 1 of their own ball: boom_ball, index 10, has 1 only in
		/// the boom row.
		/// </summary>
		public static int[] product_crystal_amounts = { 100, 300, 700, 1000, 2000, 500, 0, 0, 0, 0, 0, 0, 0, 0 };
		public static int[] product_first_recharge_acce_amounts = { 0, 0, 0, 0, 0, 3, 0, 0, 0, 1, 0, 0, 0, 0 };
		public static int[] product_first_recharge_boom_amounts = { 0, 0, 0, 0, 0, 3, 0, 0, 0, 0, 1, 0, 0, 0 };
		public static int[] product_first_recharge_redu_amounts = { 0, 0, 0, 0, 0, 3, 0, 0, 0, 0, 0, 1, 0, 0 };
		public static int[] product_first_recharge_spri_amounts = { 0, 0, 0, 0, 0, 3, 0, 0, 0, 0, 0, 0, 1, 0 };
		public static int[] product_first_recharge_move_amounts = { 0, 0, 0, 0, 0, 3, 0, 0, 0, 0, 0, 0, 0, 1 };
		// Each channel knows the products under its own codes.
		public static string[] product_aliases = Codes ("TR");
		public static string[] product_aliases_telecom = Codes ("TEL");
		public static string[] product_aliases_lenovo = Codes ("LNV");
		public static string[] product_aliases_dangle = Codes ("DL");
		public static string[] product_aliases_yyh = Codes ("YYH");
		public static string[] product_aliases_iapppay = Codes ("IAP");
		public static string[] product_aliases_coolpad = Codes ("CP");
		public static string[] product_aliases_baidu = Codes ("BD");

		//------ Where the device answers ------
		public const string iap_callback_obj = "GameManager";
		public const string iap_callback_fun = "OnPayResult";
		public const string login_callback_obj = "TecentAwakeLoadView";
		public const string login_callback_fun = "LoginCallback";
		public const int login_type_qq = 1;
		public const int login_type_weixin = 2;

		static string[] Keys (string[] ids, string suffix)
		{
			// Keeps the order and length of ids, so Keys(ids, s)[i] belongs to ids[i].
			return Array.ConvertAll (ids, id => id + suffix);
		}

		static string[] Codes (string prefix)
		{
			// Each id gets the prefix and its one-based position in two digits: with the TR
			// prefix, crystal_100 at index 0 becomes TR01 and move_ball at index 13 becomes TR14.
			// IndexOf returns the first match, so a repeated product id would share the earlier
			// code.
			return Array.ConvertAll (product_ids, id => prefix + (Array.IndexOf (product_ids, id) + 1).ToString ("00"));
		}
	}
}
