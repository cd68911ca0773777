using cn.bmob.io;

/// <summary>
/// One player's row on the leaderboard: the best distance of each level, as numbers that Bmob orders by value.
/// </summary>
public class Rank : BmobTable
{
	public const string TABLENAME = "Rank";

	public override string table { get { return TABLENAME; } }

	public string user_id;

	public float simple_level_record;
	public float normal_level_record;
	public float hard_level_record;
	public float endless_level_record;

	public float fly_level_record;
	public float gravity_level_record;
	public float special_level_record;
	public float stone_level_record;
	public float circle_level_record;
}
