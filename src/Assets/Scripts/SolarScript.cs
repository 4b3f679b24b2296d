/*
 * While the pointer is over this UI element, UIScript fades the text out every frame and
 * ClickyScript is told the pointer is inside. After the pointer leaves, the text fades back in
 * each frame until currsumtext is fully opaque.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class SolarScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject uiMgr;
    bool bFading;
    bool bWasInside;
    public TextMeshProUGUI currsumtext;
    public GameObject clickyMgr;

    // Use this for initialization
    void Start()
    {
        uiMgr.GetComponent<UIScript>().fadeInText();
    }

    // Update is called once per frame
    void Update()
    {
        if (bFading)
        {
            uiMgr.GetComponent<UIScript>().fadeOutText();
        }
        else
        {
            if (bWasInside)
            {
                uiMgr.GetComponent<UIScript>().fadeInText();
                // Fade-in is requested every frame until alpha equals exactly 1, and only then
                // does bWasInside clear and the calls stop.
                if (currsumtext.color.a == 1)
                {
                    bWasInside = false;
                }
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        bFading = true;
        bWasInside = true;
        clickyMgr.GetComponent<ClickyScript>().inSolar(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        bFading = false;
        clickyMgr.GetComponent<ClickyScript>().inSolar(false);
    }
}
