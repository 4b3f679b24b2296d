/*
 * Fades a hint button's image and optional text in and out, and uses isActive to track whether it
 * is showing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class HintButtonScript : MonoBehaviour
{

	public TextMeshProUGUI myText;
	public bool isActive;
	public int myHintIndex;
	private float initY;


	// Use this for initialization
	void Start ()
	{
		initY = GetComponent<RectTransform> ().localPosition.y;
	}
	
	public void hideMe()
	{
		GetComponent<Image> ().DOFade (0f, 0.05f);
		isActive = false;
		if (myText != null) {
			myText.DOFade (0f, 0.2f);
		}
	}

	public void showMe(string strText)
	{
		GetComponent<Image> ().DOFade (1f, 0.2f);
		isActive = true;
		if (myText != null) {
			myText.text = strText;
			myText.DOFade (1f, 0.2f);
		}
	}

	public void fadeMe(float fAlpha, float fTime)
	{
		// Hidden buttons ignore fades, so dimming a group cannot bring back one that hideMe turned
		// off.
		if (isActive) {
			GetComponent<Image> ().DOFade (fAlpha, fTime);
			if (myText != null) {
				myText.DOFade (fAlpha, fTime);
			}
		}
	}

	public void flashMe ()
	{
		// Fades out over 0.2 s, pauses 0.1 s and fades back in over 0.2 s, three times, about 1.5
		// s in all, ending fully opaque; the text is not flashed.
		Sequence flashSeq = DOTween.Sequence ();
		flashSeq.Append (GetComponent<Image> ().DOFade (0f, 0.2f).SetEase (Ease.OutExpo)).AppendInterval(0.1f)
			.Append(GetComponent<Image>().DOFade(1f, 0.2f).SetEase(Ease.OutExpo)).SetLoops(3);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
