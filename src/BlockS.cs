/*
 * Lets a block be dragged across the floor with the mouse and snapped into place. Pointer down
 * starts following, and then each frame moves the block by the mouse delta. Touching "CD" low
 * enough marks the block set and brightens its material. Touching "Plane" sends it back to its
 * starting x and z.
 */
using UnityEngine;


public class BlockS : MonoBehaviour
{
    bool following;
    public bool isSet;
    Vector3 oriPos;
    Vector3 tempMousePos;

    Quaternion orQua;
    public Color oriColor;

    public Material thismaterial;
    void Start()
    {
        oriPos = this.transform.position;
        orQua = this.transform.rotation;
        // BlockControl reads oriColor back to undo the highlight.
        oriColor = thismaterial.color;
    }

    // Update is called once per frame
    void Update()
    {
        if (following)
        {
            // Screen x maps to world x and screen y to world z, with height pinned at 1.5. For
            // example, a 200-pixel move right with ratios 1 shifts x by 2.
            this.transform.position =
                                new Vector3(this.transform.position.x +
                                (Input.mousePosition.x - tempMousePos.x) / 100.0f
                                / checkscreen.ratios,
                                1.5f, this.transform.position.z +
                                (Input.mousePosition.y - tempMousePos.y) / 100.0f / checkscreen.ratios);
            // Storing the position makes the next frame move only by the new delta.
            tempMousePos = Input.mousePosition;
        }
    }

    public void OnClickPointerDown()
    {
        following = true;
        tempMousePos = Input.mousePosition;
        // Picking a block up clears its set state and highlight.
        isSet = false;
        thismaterial.color = oriColor;
    }

    public void OnClickPointerUp()
    {
        following = false;
    }

    private void OnCollisionEnter(Collision other)
    {

        if (other.gameObject.name == "CD")
        {
            // This is a local height check, unlike the world height of 1.5 set while dragging.
            if (this.transform.localPosition.y <= 1.25f)
            {
                isSet = true;
                thismaterial.color = new Color(thismaterial.color.r + 0.2f, thismaterial.color.g + 0.2f, thismaterial.color.b + 0.2f, thismaterial.color.a);
                GameObject.Find("MusicControler").GetComponent<MusicControl>().playSoundEffectbn(6);
            }
        }
        else
                if (other.gameObject.name == "Plane")
        {

            // Only x and z are reset; the current height is kept.
            this.transform.position = new Vector3(oriPos.x, this.transform.position.y, oriPos.z);

        }
    }
}
