/*
 * Holds display strings grouped by screen: crystals, balls, stage names and descriptions, shop,
 * continue prompt, results, sharing, exchange codes, home, level select, game over, payment and
 * first-purchase screens. It has no methods and does nothing by itself; every public field is
 * filled by whatever code or serializer populates it. [System.Serializable] lets Unity's
 * serializer read and write these public fields, and any field never assigned keeps the C# default
 * of null.
 */
using UnityEngine;

/// <summary>
/// 日本語テキストファイルのデータをここに入れる
/// </summary>
[System.Serializable]
public class GameText{
	//------
	//クリスタル名
	//------
	public string[] crystal_names;
	/// <summary>
	/// Nothing here keeps crystal_descs the same length as crystal_names; code that reads both at
	/// one index needs the data to supply equal lengths.
	/// </summary>
	public string[] crystal_descs;

	//------
	//ボール名
	//------
	public string[] ball_names;
	public string total_ball;
	/// <summary>
	/// ball_roles and ball_descs, like ball_names, are separate arrays whose lengths are never
	/// checked against each other.
	/// </summary>
	public string[] ball_roles;
	public string[] ball_descs;
	
	//----
	//ステージ名
	//-----
	public string[] classic_level_names;
	/// <summary>
	/// Stage names are split into one array per mode, so an index only has meaning within its own
	/// mode's array.
	/// </summary>
	public string[] creative_level_names;
	public string[] bonus_level_names;
	//----
	//ステージ説明
	//-----
	public string[]	classic_level_descs;
	/// <summary>
	/// Each description array pairs with the name array of the same mode above, again with no
	/// length check between them.
	/// </summary>
	public string[]	creative_level_descs;
	public string[] bonus_level_descs;
	
	//--------------
	//共通文字
	//--------------
	//--------
	//クリスタル獲得時のテキスト
	//--------
	public string[]	special_time_tips;
	public string	crystal_role;
	public string	crystal_name;
	public string	crystal_insufficient;//結晶を十分に持っていない時(開放不可能)
	public string	unlock_success;
	//--------
	//開始文
	//--------
	public string	Go;
	//--------
	//開放文
	//--------
	public string	bool_cost;
	public string	unlock;
	//--------
	//共通文
	//--------
	public string	ticket;
	public string	unit;
	//--------
	//リザルト画面ステージクリア
	//--------
	public string	have_passing;
	//--------
	//リザルト画面ステージクリア
	//--------
	public string	no_passing;
	public string	no_record;
	public string	best_record;
	//--------
	//ショップ
	//--------
	public string	shop_tab_item_name;
	public string	shop_tab_skin_name;
	public string	shop_tab_crystal_name;
	
	/// <summary>
	/// Skin names and descriptions are arrays here, while the numbered sky00N_tip and tunnel00N_tip
	/// fields further down are separate single strings; filling one set leaves the other unset.
	/// </summary>
	public string[]	sky_skin_names;
	public string[]	tunnel_skin_names;
	
	public string[]	sky_skin_descs;
	public string[]	tunnel_skin_descs;
	//--------
	//トンネルコンティニュー
	//--------
	public string	ContinueTitle;
	public string	ContinueDesc1;
	public string	ContinueDesc2;
	public string	ContinueDesc3;
	public string	ContinueDesc4;
	public string	ContinueDescSuffix;
	public string	ContinueYes;
	public string	ContinueBuy;

	public string	Obtain;
	public string	Buy;

	//--------
	//ショップ物
	//--------
	public string	CanUse;//使用待ち
	public string	CurrentUse;//使用中
	public string	HasOwn;//手に入れました
	public string	HasNotOwn;//未入手

	public string	HasReachedMaxValue;//最大数を超過して持つ

	public string	PurchaseConfirm;
	public string	PurchaseSuccess;
	public string	PurchaseFailed;
	public string	ongame_bought_tip;

	/// <summary>
	/// NewRecord, new_record and new_recordt are three distinct fields; the data must supply each
	/// one that is read.
	/// </summary>
	public string	NewRecord;//新記録
	public string	OtherBallIsUsing;

	public string	UsedUp;
	public string	Trigger;

	public string	StoreInBag;

	public string	Launch;
	public string	Meter;
	public string	MeterPerSecond;
	public string	RestCrystal;

	public string	new_record;
	public string	has_already_finished;
	public string	rest;
	public string	passing_level;
	public string	total_gain;
	public string	gain_mass_items;
	public string	gain_crystal;
	public string	rest_second;
	public string	already_unlock;
	
	public string	bonus;
	public string	cutSuccessAndBonus;
	public string	first_recharge_tip;
	public string	login_success;
	public string	login_failed;
	//--------
	//分享
	//--------
	public string	share_title;
	public string	share_desc;
	
	//--------
	//兑换码
	//--------
	public string	exchange_code_empty;
	public string	exchange_code_short;
	public string	exchange_code_long;
	public string	exchange_success;
	public string	exchange_failed;
	public string	change_success;
	
	public string	network_not_available;
	public string	some_error;

	public string	bag_tip_text;
	public string	level_tip_text;
	//--------
	//ホーム画面
	//--------
	public string	first_recharge;
	public string	more_game;
	public string	begin_game;
	public string	shop;
	public string	exchange;
	public string	exit;
	public string	about;
	public string	scroll_tip;
	
	//--------
	//ショップ画面
	//--------
	public string	item_button;
	public string	skin_button;
	public string	crystal_button;
	public string	shop_menu_title;

	//--------
	//ショップ画面アイテム詳細
	//--------
	public string	acce_ball_tip;
	public string	boom_ball_tip;
	public string	redu_ball_tip;
	public string	spri_ball_tip;
	public string	move_ball_tip;

	//--------
	//ショップ画面スキン詳細
	//--------
	public string	sky_skin_button;
	public string	tunnel_skin_button;	
	/// <summary>
	/// The tips run from sky001 to sky006 and tunnel001 to tunnel009; because they are fields
	/// rather than an array, adding a skin tip means adding a field.
	/// </summary>
	public string	sky001_tip;
	public string	sky002_tip;
	public string	sky003_tip;
	public string	sky004_tip;
	public string	sky005_tip;
	public string	sky006_tip;
	public string	tunnel001_tip;
	public string	tunnel002_tip;
	public string	tunnel003_tip;
	public string	tunnel004_tip;
	public string	tunnel005_tip;
	public string	tunnel006_tip;
	public string	tunnel007_tip;
	public string	tunnel008_tip;
	public string	tunnel009_tip;
	
	//--------
	//ショップ画面結晶詳細
	//--------
	public string	crystal001;
	public string	crystal002;
	public string	crystal003;
	public string	crystal004;
	public string	crystal005;

	//--------
	//ショップ画面アイテム一部購入状態文字
	//--------
	public string	bought001_button;
	public string	bought002_button;
	public string	bought003_button;
	public string	bought004_button;
	public string	bought005_button;

	//--------
	//兑换码画面
	//--------
	public string	exchange_title;
	public string	enter_tip;
	public string	exchange_button;

	//--------
	//レベル選択画面
	//--------
	public string	level_choose_title;
	public string	classic_mode;
	public string	creative_mode;
	public string	bonus_mode;
	/// <summary>
	/// Each difficulty has a paired bonus and mode string, stored as separate fields rather than
	/// arrays.
	/// </summary>
	public string	simple_bonus;
	public string	simple_mode;
	public string	ordinary_bonus;
	public string	ordinary_mode;
	public string	difficult_bonus;
	public string	difficult_mode;
	public string	endless_bonus;
	public string	endless_mode;
	
	public string	create001_bonus;
	public string	create001_mode;
	public string	create002_bonus;
	public string	create002_mode;
	public string	create003_bonus;
	public string	create003_mode;
	public string	create004_bonus;
	public string	create004_mode;
	public string	create005_bonus;
	public string	create005_mode;

	/// <summary>
	/// Each of the two bonus levels carries three strings: limit, mode and ticket.
	/// </summary>
	public string	bonus001_limit;
	public string	bonus001_mode;
	public string	bonus001_ticket;
	public string	bonus002_limit;
	public string	bonus002_mode;
	public string	bonus002_ticket;

	//--------
	//終了時のさくせつメニュー
	//--------
	public string	exit_button;
	public string	game_over;
	public string	this_time_length;
	public string	last_max_length;
	public string	restart_bonus;
	public string	new_recordt;
	public string	record_bonus;
	public string	your_rank;
	public string	being_geting;
	public string	no_continue_button;
	public string	continue_game;
	public string	back_main_menu;

	//----------
	//直接支付画面
	//----------
	public string	pay_money_title;
	public string	bag_acball;
	public string	bag_boomball;
	public string	bag_reduball;
	public string	bag_spriball;
	public string	bag_moveball;
	
	//--------
	//第一次充值礼包
	//--------
	public string	first_pay_title;
	public string	first_pay_desc;
	public string	first_pay_buy_button;
	public string	first_pay_exit_button;

}
