/*
 * Builds Level values (best record, finished flag, locked flag) from PlayerPrefs for classic
 * (section 0), creative (1) and bonus (2) levels. The name overload finds the level's position in
 * that section's id array and passes it to the index overload. Bonus levels get a default Level
 * without reading stored data. An unknown name or section returns null, so callers must check the
 * result.
 */
using UnityEngine;
using AssemblyCSharp.ToTheFuture.Scripts;

public class LevelMessage : MonoBehaviour {
    /// <summary>以名字为参数，获取关卡的record finish locked</summary>
    public static Level getLevelData(string level_name, int section)
    {
        if (section == 0)
        {   //经典模式
            // Linear search; the first match wins, so a duplicate id resolves to its earliest
            // position.
            for (int i = 0; i < Constants.classic_level_ids.Length; ++i)
            {
                if (level_name == Constants.classic_level_ids[i])
                {
                    return getLevelData(i, section);
                }
            }
        }
        else if (section == 1)
        {
            for (int i = 0; i < Constants.creative_level_ids.Length; ++i)
            {
                if (level_name == Constants.creative_level_ids[i])
                {
                    return getLevelData(i, section);
                }
            }
        }
        else if (section == 2)
        {
            for (int i = 0; i < Constants.bonus_level_ids.Length; ++i)
            {
                if (level_name == Constants.bonus_level_ids[i])
                {
                    return getLevelData(i, section);
                }
            }
        }
        // Reached when the name is absent from the section's id array or when section is not 0, 1
        // or 2.
        return null;
    }
    //以索引为位置参数，获取关卡的record finish locked
    public static Level getLevelData(int index, int section)
    {
        Level result = new Level();
        //经典模式下判断经典对象是否获取记录,完结,解锁
        if (section == 0)
        {   //上次记录
            // A level with no stored record reads 0.
            result.record = PlayerPrefs.GetFloat(Constants.classic_level_record_names[index], 0);
            if (PlayerPrefs.GetInt(Constants.classic_level_finished_names[index], 0) == 1)
            {   //已经完成
                result.finish = true;
            }
            else
            {
                result.finish = false;
            }
            // A missing lock key reads as 0 here, so a level with no stored state comes back
            // unlocked.
            if (PlayerPrefs.GetInt(Constants.classic_level_locked[index], 0) == 1)
            {//已锁住
                result.locked = true;
            }
            else
            {
                result.locked = false;
            }
            return result;
        }
        //创意模式下
        else if (section == 1)
        {
            result.record = PlayerPrefs.GetFloat(Constants.creative_level_record_names[index], 0);
            if (PlayerPrefs.GetInt(Constants.creative_level_finished_names[index], 0) == 1)
            {   //已经完成
                result.finish = true;
            }
            else
            {
                result.finish = false;
            }
            if (PlayerPrefs.GetInt(Constants.creative_level_locked[index], 0) == 1)
            {//已锁住
                result.locked = true;
            }
            else
            {
                result.locked = false;
            }
            return result;
        }
        //奖励模式返回默认值
        else if (section == 2)
        {
            // Bonus levels report record 0, unfinished and unlocked without reading PlayerPrefs.
            return result;
        }
        // Any other section returns null rather than a default Level.
        return null;
    }
}

/// <summary>记录是否完成解锁</summary>
public class Level
{
    /// <summary>
    /// Best record, read as a float from PlayerPrefs by getLevelData.
    /// </summary>
    public float record;
    public bool finish;
    public bool locked;

    /// <summary>
    /// Defaults used as-is for bonus levels: zero record, unfinished, unlocked.
    /// </summary>
    public Level()
    {
        record = 0;
        finish = false;
        locked = false;
    }
    public Level(float record, bool finish, bool locked)
    {
        this.record = record;
        this.finish = finish;
        this.locked = locked;
    }
}
