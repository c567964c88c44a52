/*
 * Lets the player pick one of two characters and sets up the shared qhlock keypad for that choice:
 * its key and the gamename it marks solved. OnClickBtn1 requires ProgramGame to be solved, and
 * OnClickBtn2 requires tool_studentcard. Otherwise the keypad gets a key no digit entry can match,
 * and type becomes -1. qhlock calls Success on a correct code, which reveals the matching tool
 * unless SLControl.VanishedTools lists it.
 */
using UnityEngine;
using System;

public class printMachineControl : MonoBehaviour
{
    /// <summary>
    /// 0 or 1 selects the tool that Success reveals. -1 makes Success do nothing.
    /// </summary>
    int type=0;
    public GameObject keyboard;
    public GameObject choose;
    public GameObject xwzbg;
    public GameObject byzbg;

    public GameObject tool_xwz;
    public GameObject tool_byz;


    void Awake(){
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    //选择相应角色的位置
    public void OnClickBtn1(){
        keyboard.SetActive(true);
        choose.SetActive(false);
        xwzbg.SetActive(true);
        byzbg.SetActive(false);
        if(ToolsBag.mysteryissolved["ProgramGame"]==true){
            type=0;
            keyboard.GetComponent<qhlock>().key="237846271";
            keyboard.GetComponent<qhlock>().gamename="printM_xwz";
        }
        else{
            type=-1;
            keyboard.GetComponent<qhlock>().key="$$$$$$$$$";
            keyboard.GetComponent<qhlock>().gamename="printM_byz";
        }       
    }
    public void OnClickBtn2(){
       keyboard.SetActive(true);
        choose.SetActive(false);
        byzbg.SetActive(true);
        xwzbg.SetActive(false);
        if(ToolsBag.toolsname.Contains("tool_studentcard")==true) {
            type=1;
            // The matching gamename is set here too, so the code for this character cannot mark
            // the first character's puzzle solved.
            keyboard.GetComponent<qhlock>().key="201171014";
            keyboard.GetComponent<qhlock>().gamename="printM_byz";
        }else{
            type=-1;
            keyboard.GetComponent<qhlock>().key="$$$$$$$$$";
        }
    }

    public void Success(){
        if(type==0 && SLControl.VanishedTools.ContainsKey("tool_xwz")==false) {
                ToolsBag.mysteryissolved["printM_xwz"]=true;
                tool_xwz.SetActive(true);

        }
        else if(type==1&& SLControl.VanishedTools.ContainsKey("tool_byz")==false){
            ToolsBag.mysteryissolved["printM_byz"]=true;
            tool_byz.SetActive(true);
        }
    }
    /// <summary>
    /// Hides the keypad and this panel. returnlastlevel only shows the choice screen again.
    /// </summary>
    public void returnback() {
        keyboard.SetActive(false);
        choose.SetActive(true);
        this.gameObject.SetActive(false);
    }
    public void returnlastlevel() {
        keyboard.SetActive(false);
        choose.SetActive(true);
    }
}
