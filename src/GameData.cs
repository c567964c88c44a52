/*
 * Plain records of one game's play statistics and a list that wraps them.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameData
{
    public long uuid;
    public int gamecode;
    public bool gamestatus;
    public long clicks;
    public float temptime;
    public float duration;
    public int savenum;
}

public class GameList
{
    public List<GameData> games;
}
