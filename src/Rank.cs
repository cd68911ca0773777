using cn.bmob.io;

/// <summary>
/// One player's row on the leaderboard: the best distance of each level, as Bmob stores it.
/// </summary>
public class Rank : BmobTable
{
	public const string TABLENAME = "Rank";

	public override string table { get { return TABLENAME; } }

	public string user_id;

	public string simple_level_record;
	public string normal_level_record;
	public string hard_level_record;
	public string endless_level_record;

	public string fly_level_record;
	public string gravity_level_record;
	public string special_level_record;
	public string stone_level_record;
	public string circle_level_record;
}
