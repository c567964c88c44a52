/*
 * Keeps achievement flags and times as strings, both in memory and in achievements.ini, plus a
 * start time for each game. The static fields load the file once, when the class is first used.
 * SetAchi merges incoming values into memory and then rewrites the file through SaveAchi.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 成就与游戏开始时间。成就保存在persistentDataPath下的achievements.ini（key=value，由PraseConfig读写），
/// 标记为"true"/"false"，时间为浮点数字符串。
/// </summary>
public class AchievementsLoad
{
    private static string achifile = string.Format("{0}/achievements.ini", Application.persistentDataPath);
    /// <summary>
    /// This order is the contract with the file. LoadAchi pairs keys[i] with values[i] from
    /// GetValues, and SaveAchi writes them back in the same order. A key left out of this list is
    /// never loaded or saved.
    /// </summary>
    private static string[] keys = new string[] {
        KeyName.HOMEWORK, KeyName.BEDROOM, KeyName.WAJUE, KeyName.CHUJI, KeyName.GAOJI, KeyName.ZHIWANG, KeyName.NJMAXTIME,
        KeyName.VERSATILE, KeyName.PROGRAMER, KeyName.DREDGER, KeyName.CHILDHOOD, KeyName.UNIVERSITY, KeyName.CHTIME, KeyName.UNTIME
    };

    // 每个游戏（以及两个章节）的开始时间
    public static Dictionary<string, DateTime> allgamestart = InitGameStart();
    // 成就，程序启动时从文件读取
    public static Dictionary<string, string> myachievements = LoadAchi();
    // 章节计时的起点（Time.time）
    public static float saveTime = 0;

    private static Dictionary<string, DateTime> InitGameStart()
    {
        Dictionary<string, DateTime> res = new Dictionary<string, DateTime>();
        res["Scene1Game"] = DateTime.Now;
        res["Scene2Game"] = DateTime.Now;
        // Every GAME value except Default gets an entry under its enum name, next to the two
        // chapter keys. All entries start with the same DateTime.Now taken at initialization.
        foreach (GAME g in Enum.GetValues(typeof(GAME)))
        {
            if (g != GAME.Default)
            {
                res[g.ToString()] = DateTime.Now;
            }
        }
        return res;
    }

    private static bool IsTime(string key)
    {
        return key == KeyName.NJMAXTIME || key == KeyName.CHTIME || key == KeyName.UNTIME;
    }

    private static Dictionary<string, string> LoadAchi()
    {
        Dictionary<string, string> res = new Dictionary<string, string>();
        string[] values = new PraseConfig(achifile).GetValues(keys);
        for (int i = 0; i < keys.Length; i++)
        {
            // An empty stored value falls back to "0" for the three time keys and to "false" for
            // the rest. For example, an empty NJMAXTIME becomes "0".
            res[keys[i]] = values[i] != "" ? values[i] : (IsTime(keys[i]) ? "0" : "false");
        }
        return res;
    }

    public static void SaveAchi()
    {
        List<string> values = new List<string>();
        foreach (string key in keys)
        {
            values.Add(myachievements[key]);
        }
        new PraseConfig(achifile).SetValues(keys, values.ToArray());
    }

    public static Dictionary<string, string> GetAchi()
    {
        return myachievements;
    }

    /// <summary>
    /// 接收同步来的成就（Achievement.ToDictionary给出"True"/"False"），标记统一为小写后保存
    /// </summary>
    public static void SetAchi(Dictionary<string, string> achi)
    {
        foreach (KeyValuePair<string, string> kv in achi)
        {
            bool flag;
            // Values that parse as booleans, such as "True", are stored in lowercase. A time such
            // as "12.5" fails TryParse and is kept as sent. Keys that are not in keys stay in
            // memory only, because SaveAchi writes just the keys in keys.
            myachievements[kv.Key] = bool.TryParse(kv.Value, out flag) ? (flag ? "true" : "false") : kv.Value;
        }
        SaveAchi();
    }
}
