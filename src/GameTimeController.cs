/*
 * On start, marks the GameTime.gametimelist records of solved puzzles as done for the current
 * scene: games 1 to 6 for scene 1 and games 7 to 14 for scene 2. Any other scene number changes
 * nothing.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;


/// <summary>
/// 用于记录游戏签到完成情况，进入时加载，退出时检验
/// </summary>
public class GameTimeController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (SLControl.scenenum == 1)
        {
            for (int i = 0; i < 6; i++)
            {
                string gameName = Enum.GetName(typeof(GAME), i + 1);
                // Statuses are only set to true, so one that is already true is never cleared
                // here. The entries must have been created by GameTime first.
                if (ToolsBag.mysteryissolved[gameName] == true)
                {
                    GameTime.gametimelist[i].gamestatus = true;
                }
            }
            return;
        }

        if (SLControl.scenenum == 2)
        {
            for (int i = 6; i < 14; i++)
            {
                string gameName = Enum.GetName(typeof(GAME), (i + 1));
                if (ToolsBag.mysteryissolved[gameName] == true)
                {
                    GameTime.gametimelist[i].gamestatus = true;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
