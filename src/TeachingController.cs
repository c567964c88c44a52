/*
 * Runs a scripted tutorial made of a spotlight, a pointing-finger sprite, a looping drag hint and
 * numbered TeachDialog messages. Start hides the hints and replaces the spotlight reference with a
 * scene lookup by name. Update glides the spotlight towards doorPos while moveSpot is set and
 * loops the drag finger while isDrag is set. It also shows message 13 once, the first time
 * doorclosed is inactive. Each teachClick method runs only on its first call, guarded by its own
 * flag, and shows a message while moving or turning the click finger.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeachingController : MonoBehaviour
{
    [SerializeField]
    private GameObject FingerClick;
   
    [SerializeField]
    private GameObject objSpotLight;
    [SerializeField]
    private GameObject doorclosed;


    public GameObject maskUI;
    public GameObject maskDesk;
    public GameObject finger;
    public Vector3 fingerDragBeginPos;

    public Vector3 fingerDragEndPos;
    public float dragSpeed;

    /// <summary>
    /// Waypoints for the click finger, used in order by ShowFingerClickAtNextPos. posIndex counts
    /// how many have been used.
    /// </summary>
    public Vector3[] fingerPos = new Vector3[10];
    private int posIndex;//当前显示的鼠标位置
    private Light spotlight;//聚光灯
    private bool moveSpot;//聚光灯是否移动
    [SerializeField]
    private float moveSpeed = 800.0f;
    /// <summary>
    /// Local position the spotlight glides to while moveSpot is true.
    /// </summary>
    private Vector3 doorPos = new Vector3(0, 0, 60);

    private TeachDialog teachDialog;
    private bool isTeachTool;
    private bool isTeachToolDetial;
    private bool isTeachDesk;
    private bool isTeachDeskOpen;
    private bool isTeachDeskDetial;//是否教学点击桌子中的照片

    private bool doorOpenShown;


    public bool isDrag;

    // Use this for initialization
    void Start()
    {
        maskDesk.SetActive(false);
        maskUI.SetActive(true);
        finger.transform.localPosition = fingerDragBeginPos;
        finger.SetActive(false);
        // Overwrites the serialized reference. GameObject.Find only sees active objects, so a null
        // result leaves every spotlight method doing nothing through its null check.
        objSpotLight = GameObject.Find("SpotLight");
        if (objSpotLight)
        {
            // Stays hidden until SetLightActive(true) is called.
            objSpotLight.SetActive(false);
            spotlight = objSpotLight.GetComponent<Light>();
        }

        teachDialog = GetComponent<TeachDialog>();
        FingerClick.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (moveSpot && objSpotLight)
        {
            // MoveTowards never overshoots, so the exact equality check below does end the glide.
            // At moveSpeed 800 and 60 fps the light moves about 13.3 units per frame.
            objSpotLight.transform.localPosition = Vector3.MoveTowards(objSpotLight.transform.localPosition, doorPos, moveSpeed * Time.deltaTime);
            if (objSpotLight.transform.localPosition.Equals(doorPos))
            {
                moveSpot = false;
            }
        }
        // An inactive doorclosed is read as the door being open. This block shows message 13 and
        // stops the drag hint, and doorOpenShown keeps it to the first such frame.
        if(!doorOpenShown)
        {
            if(!doorclosed.activeSelf)
            {
                teachDialog.OpenShowMultiMessage(13);
                isDrag = false;
                finger.SetActive(false);
                doorOpenShown = true;
            }
        }
        

        if (isDrag)
        {
            finger.transform.localPosition = Vector3.MoveTowards(finger.transform.localPosition,fingerDragEndPos,dragSpeed*Time.deltaTime);
            // Snapping back to the start point on arrival makes the drag hint repeat for as long
            // as isDrag stays true.
            if (finger.transform.localPosition == fingerDragEndPos)
            {
                finger.transform.localPosition = fingerDragBeginPos;
            }
        }


    }

    //设置聚光灯是否关闭
    public void SetLightActive(bool val)
    {
        if (objSpotLight)
        {
            objSpotLight.SetActive(val);
        }
    }
    //设置聚光灯的位置
    public void SetLightPosition(Vector3 pos)
    {
        // This moves the same transform Update glides, so while moveSpot is true the next Update
        // overrides this position.
        if (spotlight)
        {
            spotlight.transform.localPosition = pos;
        }
    }

    //打开手指点击
    public void OpenFingerClick()
    {
        if (FingerClick)
        {
            FingerClick.SetActive(true);
        }
    }

    //获取下一个鼠标教学点击位置
    public void ShowFingerClickAtNextPos()
    {
        if (FingerClick)
        {
            // Once every waypoint is used, further calls leave the finger where it is.
            if (posIndex < fingerPos.Length)
            {
                FingerClick.transform.localPosition = fingerPos[posIndex];
                posIndex++;
            }
            else
            {
                return;
            }
        }
    }

    //设置手指教学旋转方向
    public void SetFingerClickRotation(Vector3 rotation)
    {
        if (FingerClick)
        {
            FingerClick.transform.localEulerAngles = rotation;
        }
    }

    public void SetFingerLeftUp()
    {
        if (FingerClick)
        {
            FingerClick.transform.localEulerAngles = new Vector3(0, 0, 45);
        }
    }
    public void SetFingerRight()
    {
        if (FingerClick)
        {
            FingerClick.transform.localEulerAngles = new Vector3(0, 0, -90);
        }
    }
    public void SetFingerUp()
    {
        if (FingerClick)
        {
            FingerClick.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }
    //关闭手指教学
    public void CloseFingerClick()
    {
        if (FingerClick)
        {
            FingerClick.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the finger to the next waypoint before turning it, so the rotation applies at the new
    /// position.
    /// </summary>
    public void teachClickTool()
    {
        if (!isTeachTool)
        {
            teachDialog.OpenShowSingleMessage(9);
            ShowFingerClickAtNextPos();
            SetFingerLeftUp();
            isTeachTool = true;
        }
    }

    /// <summary>
    /// Hides the click finger before showing message 10.
    /// </summary>
    public void teachClickToolDetial()
    {
        if (!isTeachToolDetial)
        {
            CloseFingerClick();
            teachDialog.OpenShowMultiMessage(10);
            isTeachToolDetial = true;
        }
    }

    public void teachClickDesk()
    {
        if (!isTeachDesk)
        {
            teachDialog.OpenShowSingleMessage(2);
            ShowFingerClickAtNextPos();
            isTeachDesk = true;
        }
    }

    /// <summary>
    /// Also switches on maskDesk, which Start turned off.
    /// </summary>
    public void teachClickDeskOpen()
    {
        if (!isTeachDeskOpen)
        {
            teachDialog.OpenShowSingleMessage(3);
            ShowFingerClickAtNextPos();
            isTeachDeskOpen = true;
            maskDesk.SetActive(true);
        }
    }

    /// <summary>
    /// The finger is not advanced here. It only turns at the waypoint the desk steps left it on.
    /// </summary>
    public void teachClickDeskDetial()
    {
        if (!isTeachDeskDetial)
        {
            teachDialog.OpenShowMultiMessage(5);
            SetFingerRight();
            isTeachDeskDetial = true;
        }

    }

    //控制聚光灯是否移动位置
    public void SetMoveSpot(bool val)
    {
        // Update clears this itself once the spotlight reaches doorPos.
        moveSpot = val;
    }
}
