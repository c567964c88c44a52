/*
 * Holds fourteen per-game records in a static list that outlives scene loads, and fills it only
 * once per run, guarded by chushihua.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
public class GameTime : MonoBehaviour
{
    //记录游戏数据
    public static List<GameData> gametimelist = new List<GameData>(new GameData[14]);
    public static bool chushihua = false;
    // Start is called before the first frame update
    void Start()
    {
        if (chushihua == false)
        {

            for (int i = 0; i < 14; i++)
            {
                gametimelist[i] = new GameData();
            }

            // Each GAME value above zero resets the record at index value minus one, so value 1
            // lands at index 0.
            foreach(int gc in System.Enum.GetValues(typeof(GAME)))
            {
                if (gc > 0)
                {
                    gametimelist[gc - 1].clicks = 0;
                    gametimelist[gc - 1].gamecode = gc;
                    gametimelist[gc - 1].gamestatus = false;
                    gametimelist[gc - 1].temptime = 0F;
                    gametimelist[gc - 1].duration = 0F;
                }
            }
            chushihua = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
