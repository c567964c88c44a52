/*
 * A toolbar slot that can be dragged. A press records the time, sets ToolsBag.curTools and starts
 * following, and FixedUpdate moves the slot to the pointer once 0.2 seconds have passed. A release
 * within 0.2 seconds counts as a click that opens the detail view. Either way, the slot then stops
 * following and returns to its original position.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tools : MonoBehaviour {

    public bool following;
    private Vector3 oriPosition;
    private float lasttime;
    [SerializeField] private GameObject Teaching;
    private TeachingController teachingController;
    // Use this for initialization
    void Start () {
        following = false;
        oriPosition = this.transform.localPosition;
        if (Teaching != null)
        {
            teachingController = Teaching.GetComponent<TeachingController>();
        }
    }
	
	void FixedUpdate () {
        if (following && ToolsBag.dragging && Time.time - lasttime > 0.2f)
        {
            // Screen coordinates are shifted so the centre is 0: on a 1920×1080 screen, pointer
            // (1460, 540) becomes (500, 0), then it is divided by checkscreen.ratios.
            Vector3 curPosition = new Vector3(Input.mousePosition.x - Screen.width / 2f, Input.mousePosition.y - Screen.height / 2f);

            curPosition /= checkscreen.ratios;
            this.transform.localPosition = curPosition;
        }
        else if(following && !ToolsBag.dragging)
        {
            // Clearing following here lets the next tick fall through to the reset branch and snap
            // back.
            following = false;
        }
        else this.transform.localPosition = oriPosition; 
	}

   public void OnClickButtonTools()
    {
        lasttime = Time.time;
        // A slot's index in toolsToolsSlotName equals its item's index in toolsname.
        ToolsBag.curTools = ToolsBag.toolsname[ToolsBag.toolsToolsSlotName.IndexOf(this.name)] ;
        following = true;
        ToolsBag.dragging = true;
        ToolsBag.showdetailyes = false;
    }

   public void OnPointerUpTools()
    {
        following = false;
        ToolsBag.dragging = false;
        if (Time.time - lasttime <= 0.2f)
        {
            GameObject.Find("Canvas").GetComponent<ToolsInteract>().ControlToolShowdetails();
            if (teachingController != null) teachingController.teachClickTool();
        }
        ToolsBag.canload = true;
    }

    public void ResetPos()
    {
        following = false;
        ToolsBag.dragging = false;
        this.transform.localPosition = oriPosition;
    }

    public void OnClickTools()
    {
    }
}
