/*
 * A reusable digit keypad: number buttons add digits to password up to maxlength, and a further
 * digit or Enter compares password with key. A match marks ToolsBag.mysteryissolved[gamename] true
 * and shows showpswd if it is set. If succeedobj is set, a match also clears the input and hands
 * over to its printMachineControl. A mismatch hides the digit slots behind errortip until Update
 * hides errortip about a second later. key and gamename are public so that printMachineControl can
 * set one keypad up for different puzzles.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class qhlock : MonoBehaviour
{

    /// <summary>
    /// Adding an int to a string appends its decimal character, so pressing 3 then 0 gives "30".
    /// </summary>
    public string password="";
    public string key="347627";
    /// <summary>
    /// Input stops growing at this length, so only keys of at most maxlength characters can be
    /// typed in full. It also sets how many PassWords entries UpdateImages and OnClickButtonRetry
    /// touch.
    /// </summary>
    public int maxlength=4;
    public string gamename="qhlock";
    //几个需要的物件
    public GameObject showpswd;
    public GameObject[] PassWords;
    public GameObject succeedobj;
    public GameObject errortip;
    private float tipShownTime=-1;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The error tip auto-hides after 1 s and the digit slots reappear. tipShownTime < 0 means
        // no timer is running.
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
        GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(i);
    }
    private void CheckPassword()
    {
        // Plain string equality with no further condition. On a match, the slots and tip are reset
        // before any success effect.
        if(key==password)
        {
            for(int i=0; i<PassWords.Length; i++) {
                PassWords[i].SetActive(true);
            }
            errortip.SetActive(false);
            ToolsBag.mysteryissolved[gamename]=true;
            playSoundEffect(0);
            if(showpswd!=null)
            {   
                showpswd.SetActive(true);
            }
            if(succeedobj!=null){
                // Retry runs first so the keypad is empty the next time it opens, and it plays
                // effect 7. Success then reads the printMachineControl's type before returnback
                // hides the keypad and that panel.
                OnClickButtonRetry();
                succeedobj.GetComponent<printMachineControl>().Success();
                succeedobj.GetComponent<printMachineControl>().returnback();
            }
        }
        else
        {
            // password keeps its digits here. While it is full, the next digit press checks again,
            // and only OnClickButtonRetry empties it.
            for(int i=0; i<PassWords.Length; i++) {
                PassWords[i].SetActive(false);
            }
            errortip.SetActive(true);
            playSoundEffect(9);
        }
    }
    /// <summary>
    /// Each number handler plays effect 7, then appends its digit while password is short and
    /// checks otherwise. With maxlength 4 and "5555" typed, a fifth press checks "5555" and drops
    /// its own digit.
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
    /// Empties password and redraws every slot up to maxlength as the digit-8 image at 30% alpha,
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
        // Slots are shown again first, because a failed check hides them. Only the first
        // password.Length slots are redrawn.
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
