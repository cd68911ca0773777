/*
 * Holds static display tables: five ball names, five costs, five descriptions, and five
 * crystal-pack names with their price labels. Each array has five entries, so code indexing them
 * together must stay within 0 to 4.
 */
using UnityEngine;
using VelnoLia;

public class BallMessage
{
    public static string[] BALLNAME = { "加速球", "爆破球", "减速球", "幽灵球", "传送球"};
    public static int[] BALLCOST = { 100, 200, 100, 200, 150};
    public static string[] ACMESSAGE = {"可以大大加快你的跑酷速度，更快的打破你的记录！但要切记超速有危险哦。",
                     "可以瞬间摧毁前方一定距离内的障碍物，扫除障碍才能跑的更远。",
                     "可以降低当前的速度，有的时候缓一缓迅捷的步伐也未必是件坏事。",
                     "暂时给你自己披上隐形披风，这段时间里前方的障碍物都不用放在眼里，可以随意冲刺！",
                     "在接下来你将无视重力并获得自由挪动的神奇能力，不过也还是得注意障碍物哦。"};
    public static string[] SJNAME = { "100水晶", "300水晶", "700水晶", "1000水晶", "2000水晶"};
    public static string[] SJMESSAGE = {"价格: 2元", "价格: 4元", "价格: 6元", "价格: 12元", "价格: 20元"};
}
