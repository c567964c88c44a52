/*
 * Shows an enlarged picture of the toolbar item named by ToolsBag.curTools. FixedUpdate polls
 * ToolsBag.showdetailyes. When it turns true, tdi gets the item's sprite, jumps to that item's
 * slot at a tenth of its size, then moves back to its own starting spot and grows for about
 * dultime seconds. When it turns false, tdi hides, and clicking the picture clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolDetail : MonoBehaviour {

    public GameObject tdi;
    /// <summary>
    /// Growth time in seconds; the animation branch runs until dultime plus 0.1 seconds after
    /// opening.
    /// </summary>
    private float dultime = 0.3f;
    private bool isactive;
    private float ltime;
    private float deltax, deltay, deltaz;
    private Vector3 oripos;

    private GameObject clicktools;

    public GameObject NeedTOShowObj;

	public void Awake () {
		
	}

    // Use this for initialization
    void Start () {
        tdi.SetActive(false);
        isactive = false;
        //当前工具的原址位置
        oripos = tdi.transform.localPosition;

        // 设置到点击detailimage后显示别的隐藏的物体
        if (NeedTOShowObj != null && ToolsBag.mysteryissolved.ContainsKey(NeedTOShowObj.name) && ToolsBag.mysteryissolved[NeedTOShowObj.name]){
            // Shown only once the solved flag keyed by this object's name is true.
            NeedTOShowObj.SetActive(true);
        }
    }

    private void FixedUpdate()
    {
        Image image = tdi.GetComponent<Image>();

        if (isactive == false && ToolsBag.showdetailyes == true)
        {
            tdi.SetActive(true);

            isactive = true;
            // The item's index in toolsname also picks its toolsCnName entry, which is used here
            // as the sprite name.
            ToolsBag.setImage(tdi.GetComponent<Image>(), ToolsBag.toolsCnName[ToolsBag.toolsname.IndexOf(ToolsBag.curTools)]);

            //假图标挪动到真图标所在位置，大小设置为較小
            tdi.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            clicktools = ToolsBag.toolsList[ToolsBag.toolsname.IndexOf(ToolsBag.curTools)];
            tdi.transform.localPosition = clicktools.transform.localPosition;
            tdi.transform.localScale = new Vector3(0.1f, 0.1f, 1f);

            ltime = Time.time;
            // Clicks pass through until full size, so the growing picture cannot be clicked closed
            // mid-animation.
            if (image != null) image.raycastTarget = false;
        }
        else if (isactive == true && ToolsBag.showdetailyes == false)
        {
            tdi.SetActive(false);

            isactive = false;
        }
        else if (isactive == true && ToolsBag.showdetailyes == true && (Time.time - ltime < dultime + 0.1f))
        {
            tdi.transform.localPosition = Vector3.MoveTowards(tdi.transform.localPosition, oripos, 100f);
            if (tdi.transform.localScale.x <= 0.97f)
            {
                // Each tick adds deltaTime/dultime. With a 0.02 s step that is about 0.067, so the
                // scale passes 0.97 from 0.1 after 14 ticks, inside the 0.4 s window.
                tdi.transform.localScale = new Vector3(tdi.transform.localScale.x + Time.deltaTime / dultime, tdi.transform.localScale.y + Time.deltaTime /dultime, 1f);
            }
            else
            {
                if (image != null) image.raycastTarget = true;
            }
        }
    }

   public void OnClickImageToolsDetail()
    {
        ToolsBag.showdetailyes = false;
    }
}
