/*
 * Hides an object once every name in GamesNeedTrue is flagged solved in ToolsBag.mysteryissolved
 * and every name in ToolsNeedHave is in ToolsBag.toolsname. When both conditions hold, it also
 * marks thisGame solved, which lets scripts keyed on that name react. Start checks once at load,
 * and Update checks again every frame.
 */
using System;
using UnityEngine;
/*
 用来判断某些某件要达到可选择的条件
 */
public class ConstrainsMys : MonoBehaviour
{
    public String thisGame;
    public string[] GamesNeedTrue;
    public string[] ToolsNeedHave;

    void Start()
    {
        if (this.thisGame != null)
        {
            if (this.thisGame.Length > 0 && ToolsBag.mysteryissolved.ContainsKey(thisGame))
            {
                if (ToolsBag.mysteryissolved[this.thisGame] == true)
                {
                    this.gameObject.SetActive(false);
                }
            }
        }
        if (this.satisGames() && this.satisTools())
        {
            if (this.thisGame != null)
            {
                ToolsBag.mysteryissolved[this.thisGame] = true;
            }
            this.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (this.satisGames() && this.satisTools())
        {
            if (this.thisGame != null && this.thisGame.Length > 0)
            {
                ToolsBag.mysteryissolved[this.thisGame] = true;
            }
            this.gameObject.SetActive(false);
        }
    }

    private Boolean satisGames()
    {
        for (int i = 0; i < GamesNeedTrue.Length; i++)
        {
            // Indexes without ContainsKey, so each required name must already be a key; an empty
            // GamesNeedTrue passes.
            if (ToolsBag.mysteryissolved[GamesNeedTrue[i]] == false)
            {
                return false;
            }
        }
        return true;
    }

    private Boolean satisTools()
    {
        // With no tools held this returns false even when ToolsNeedHave is empty, so the object
        // stays until at least one tool is in the bag.
        if (ToolsBag.toolsname.Count <= 0)
        {
            return false;
        }
        else
        {
            for (int i = 0; i < ToolsNeedHave.Length; i++)
            {
                if (ToolsBag.toolsname.Contains(ToolsNeedHave[i]) == false)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
