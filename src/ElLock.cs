/*
 * A digit keypad lock: number buttons add digits to password until it holds maxlength characters,
 * and a further digit press or Enter compares password with key. A correct code reloads the
 * chapter-choice scene when ELock is already solved. On the first solve it needs tool_ggk, and it
 * then records the solve, updates achievements and chapter progress, saves, and loads that scene.
 * A wrong code hides the digit slots and shows errortip, and Update hides errortip again about a
 * second later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class ElLock : MonoBehaviour
{
    /// <summary>
    /// Digits typed so far, oldest first. Adding an int to a string appends its decimal character,
    /// so pressing 4, 0 and 7 gives "407".
    /// </summary>
    public string password="";
    public string key="1234";
    /// <summary>
    /// UpdateImages and OnClickButtonRetry index PassWords up to this count, so PassWords needs at
    /// least maxlength entries.
    /// </summary>
    public int maxlength=4;

    public GameObject[] PassWords;
    public GameObject errortip;
    private float tipShownTime=-1;
    // Start is called before the first frame update
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        // The error tip, once shown, hides itself after 1 s and brings the digit slots back.
        // tipShownTime < 0 means no timer is running.
        if(errortip.activeSelf==true && tipShownTime<0) {
            Debug.Log("进入1");
            tipShownTime=Time.time;
        }
        if(tipShownTime>0&& Time.time-tipShownTime>1.0f) {
            Debug.Log("进入了");
            tipShownTime=-1;
            errortip.SetActive(false);
            for(int i=0; i<PassWords.Length; i++) {
                PassWords[i].SetActive(true);
            }
        }
    }
    private void playSoundEffect(int i) {
        // Looks up the object named MusicControler on every call. Keys use effect 7, Enter 10,
        // success 8 and failure 9.
        GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(i);
    }
    /// <summary>
    /// There are three outcomes. A match with ELock already solved only restores the slots and
    /// reloads the chapter-choice scene. A match with ELock unsolved and tool_ggk held runs the
    /// first-solve branch. Any other case, including a correct code without tool_ggk, counts as
    /// wrong.
    /// </summary>
    private void CheckPassword()
    {
        if(key==password&&ToolsBag.mysteryissolved["ELock"]==true)
        {
            for(int i=0; i<PassWords.Length; i++) {
                PassWords[i].SetActive(true);
            }
            errortip.SetActive(false);
            playSoundEffect(8);
            SceneManager.LoadScene("sceneChooseChapters");
        }
        else if(key==password&&ToolsBag.toolsname.Contains("tool_ggk")&&ToolsBag.mysteryissolved["ELock"]==false) {
            for(int i=0; i<PassWords.Length; i++) {
                PassWords[i].SetActive(true);
            }
            errortip.SetActive(false);
            SLControl.firstPlay = 1;
            ToolsBag.mysteryissolved["ELock"]=true;

            // Adds the seconds since AchievementsLoad.saveTime to chtime, which is stored as a
            // string. For example, "120" with Time.time 50 and saveTime 20 becomes "150".
            AchievementsLoad.myachievements["chtime"]=(float.Parse(AchievementsLoad.myachievements["chtime"])+Time.time-AchievementsLoad.saveTime).ToString();
            AchievementsLoad.myachievements["childhood"]="true";
            // These saves and the server sync run before chapternum is incremented. With
            // chapternum 0 they are skipped, and only the SaveFile call after the increment runs.
            if(SLControl.chapternum>=1) {
             SLControl.SaveFile();
             AchievementsLoad.SaveAchi();
             Client.Client.SynSaveToServer(Client.Client.readUuid().ToString());
            }
            
            playSoundEffect(8);
            SLControl.chapternum++;
            SLControl.WriteCnBack();
            ToolsBag.RemoveTool("tool_ggk");
             ToolsBag.RemoveTool("tool_map"); 
            // Runs after the chapter count has changed and both tools have been removed.
            SLControl.SaveFile();
            SceneManager.LoadScene("sceneChooseChapters");
        }
        else
        {
            // password keeps its digits here. While it is full, the next digit press checks again
            // instead of appending.
            for(int i=0; i<PassWords.Length; i++) {
                PassWords[i].SetActive(false);
            }
            errortip.SetActive(true);
            playSoundEffect(9);   
        }
    }

    void SetAlpha()
    {
        MenuControl.info.SetActive(false);
    }
    /// <summary>
    /// Each number button works the same way: while password is shorter than maxlength, it appends
    /// its digit; otherwise it only runs CheckPassword. With maxlength 4 and "1234" entered, a
    /// fifth press checks "1234" and drops its own digit.
    /// </summary>
    public void OnClickButtonNumber1()
    {
        playSoundEffect(7);
        if(password.Length<maxlength)
        {
            password+=1;
            UpdateImages();
        }
        else
        {
             CheckPassword();
        }
    }

    public void OnClickButtonNumber2()
    {
        playSoundEffect(7);
        if(password.Length<maxlength)
        {
            password+=2;
            UpdateImages();
        }
        else
        {
             CheckPassword();
        }
    }

    public void OnClickButtonNumber3()
    {
        playSoundEffect(7);
        if(password.Length<maxlength)
        {
            password+=3;
            UpdateImages();
        }
         else
        {
             CheckPassword();
        }
    }

    public void OnClickButtonNumber4()
    {
        playSoundEffect(7);
        if(password.Length<maxlength)
        {
            password+=4;
            UpdateImages();
        }
        else
        {
             CheckPassword();
        }
    }

    public void OnClickButtonNumber5()
    {
        playSoundEffect(7);
        if(password.Length<maxlength)
        {
            password+=5;
            UpdateImages();
        }
        else
        {
             CheckPassword();
        }
    }

    public void OnClickButtonNumber6()
    {
        playSoundEffect(7);
        if(password.Length<maxlength)
        {
            password+=6;
            UpdateImages();
        }
       else
        {
             CheckPassword();
        }
    }

    public void OnClickButtonNumber7()
    {
        playSoundEffect(7);
        if(password.Length<maxlength)
        {
            password+=7;
            UpdateImages();
        }
        else
        {
             CheckPassword();
        }
    }

    public void OnClickButtonNumber8()
    {
        playSoundEffect(7);
        if(password.Length<maxlength)
        {
            password+=8;
            UpdateImages();
        }
         else
        {
             CheckPassword();
        }
    }

    public void OnClickButtonNumber9()
    {
        playSoundEffect(7);
        if(password.Length<maxlength)
        {
            password+=9;
            UpdateImages();
        }
       else
        {
             CheckPassword();
        }
    }

    public void OnClickButtonNumber0()
    {
        playSoundEffect(7);
        if(password.Length<maxlength)
        {
            password+=0;
            UpdateImages();
        }       
        else
        {
             CheckPassword();
        }  
    }

    public void OnClickButtonEnter(){
        playSoundEffect(10);
        CheckPassword();
    }



    /// <summary>
    /// Empties password and redraws the first maxlength slots as the digit-8 image at 30% alpha,
    /// while UpdateImages draws typed digits at full alpha.
    /// </summary>
    public void OnClickButtonRetry(){ //重置
        errortip.SetActive(false);
        for(int i=0; i<PassWords.Length; i++) {
            PassWords[i].SetActive(true);
        }
        playSoundEffect(7);
        password="";
        for(int i=0; i<maxlength; i++)
        {
            string filename="大图/数字"+8;
            ToolsBag.setImage(PassWords[i].GetComponent<Image>(),filename);
            PassWords[i].GetComponent<Image>().color=new Color(1,1,1,.3f);
        }
    }

    //返回按钮
    public void OnClickButtonReturnBack() {
        this.gameObject.SetActive(false);
    }
    //更新在输入框上的数字
    private void UpdateImages(){ 
        // Slots are shown again first, because a failed check hides them. Only slots 0 to
        // password.Length-1 are then redrawn.
        errortip.SetActive(false);
        for(int i=0; i<PassWords.Length; i++) {
            PassWords[i].SetActive(true);
        }
        for(int i=0; i<password.Length; i++){
            string filename="大图/数字"+password[i].ToString();
            ToolsBag.setImage(PassWords[i].GetComponent<Image>(),filename);
            PassWords[i].GetComponent<Image>().color=new Color(1,1,1,1);
        }
    }
}
