/*
 * Drives a block-placing puzzle that runs in its own loaded scene. Each frame it checks whether
 * the first six blocks report being set. When they all do, it restores their colours and records
 * the times in entry 4 of the shared time list. It then turns the main camera, canvas and show
 * panel back on, destroys the blocks, unloads "scenePintu" and disables itself. OnClickReturn
 * leaves the same way without marking the puzzle solved, and records the time only if it was never
 * solved.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BlockControl : MonoBehaviour
{
    public GameObject[] blocks;

    void Start()
    {
        // The ToolsBag camera is switched off while this puzzle scene is in use and switched back
        // on when it is left.
        ToolsBag.ActivateCamera(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Only indices 0 to 5 are checked, so blocks must hold at least six objects that carry
        // BlockS.
        if (blocks[0].GetComponent<BlockS>().isSet &&
            blocks[1].GetComponent<BlockS>().isSet &&
            blocks[2].GetComponent<BlockS>().isSet &&
            blocks[3].GetComponent<BlockS>().isSet &&
            blocks[4].GetComponent<BlockS>().isSet &&
            blocks[5].GetComponent<BlockS>().isSet)
        {
            GetOriMaterialBack();
            ToolsBag.ActivateCamera(true);
            ToolsBag.mysteryissolved["Pintu"] = true;

            TimeSpan playTime = DateTime.Now - AchievementsLoad.allgamestart["Pintu"];
            TimeSpan sceneTime = DateTime.Now - AchievementsLoad.allgamestart["Scene1Game"];
            GameTime.gametimelist[4].duration = (float)playTime.TotalSeconds;
            GameTime.gametimelist[4].clicks += 1;
            GameTime.gametimelist[4].gamestatus = true;
            GameTime.gametimelist[4].temptime = (float)sceneTime.TotalSeconds;

            GetOriMaterialBack();

            ToolsBag.hadloadscene = false;

            ToolsBag.ActivateCanvas(true);
            ToolsBag.ActivateShowPanel();
            ToolsBag.ActivateCamera(true);
            // The blocks are destroyed explicitly alongside the asynchronous unload.
            for (int i = 0; i < blocks.Length; i++)
            {
                Destroy(blocks[i]);
            }
            SceneManager.UnloadSceneAsync("scenePintu");
            // The blocks are gone at the end of this frame, while the unload may take longer, so
            // polling stops here.
            this.enabled = false;
        }
    }

    /// <summary>
    /// This undoes the highlight that BlockS adds when a block is set, using the colour each block
    /// captured in its own Start.
    /// </summary>
    void GetOriMaterialBack()
    {
        for (int i = 0; i < blocks.Length; i++)
        {
            blocks[i].GetComponent<BlockS>().thismaterial.color = blocks[i].GetComponent<BlockS>().oriColor;
        }
    }

    public void OnClickReturn()
    {
        GetOriMaterialBack();
        ToolsBag.ActivateCamera(true);
        ToolsBag.ActivateCanvas(true);

        ToolsBag.hadloadscene = false;

        // If the puzzle was already solved, the stored time is kept and no click is added.
        if (!GameTime.gametimelist[4].gamestatus)
        {
            TimeSpan playTime = DateTime.Now - AchievementsLoad.allgamestart["Pintu"];
            GameTime.gametimelist[4].duration = (float)playTime.TotalSeconds;
            GameTime.gametimelist[4].clicks += 1;
        }

        for (int i = 0; i < blocks.Length; i++)
        {
            Destroy(blocks[i]);
        }
        SceneManager.UnloadSceneAsync("scenePintu");
        this.enabled = false;
        SLControl.ClearMemory();
    }
}
