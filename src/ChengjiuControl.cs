using UnityEngine;
using UnityEngine.UI;
public class ChengjiuControl : MonoBehaviour
{
    public GameObject info;

    void Awake()
    {
        info = GameObject.Find("Canvas/UI/info");
        // Hidden by alpha rather than deactivated, so the object stays findable by path.
        info.GetComponent<CanvasGroup>().alpha = 0;
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // "HomeWork" must already be in mysteryissolved, since indexing a missing key throws.
        if (ToolsBag.mysteryissolved["HomeWork"])
        {
            info.GetComponent<CanvasGroup>().alpha = 1;
            info.GetComponent<UnityEngine.UI.Text>().text = "恭喜您达成一百分成就！";
        }
    }

}
