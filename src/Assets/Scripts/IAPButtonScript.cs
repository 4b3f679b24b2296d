/*
 * Fills a purchase button's labels from a hint count, a price string and an ID, using the tagged
 * TextManager's LocalizeScript for font and wording when one exists.
 */
using UnityEngine;
using TMPro;

public class IAPButtonScript : MonoBehaviour
{
	public TextMeshProUGUI numText;
	public TextMeshProUGUI costText;
	public TextMeshProUGUI removeAdText;
	public int myID;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void initMe(string myNum, string myCost, int thisID)
	{
		if (GameObject.FindGameObjectWithTag("TextManager") != null) {
			numText.font = GameObject.FindGameObjectWithTag ("TextManager").GetComponent<LocalizeScript> ().getFontAsset (2);
			// E.g. myNum "10" gives "10 " plus the lowercased localized HINTS string; without a
			// TextManager the text is the English fallback "10 hints".
			numText.text = string.Empty + myNum + " " + GameObject.FindGameObjectWithTag ("TextManager").GetComponent<LocalizeScript> ().getLocalizedString ("HINTS").ToLower ();
		} else {
			numText.text = string.Empty + myNum + " hints";
		}
		// The cost gets a literal dollar sign, e.g. "0.99" becomes "$0.99".
		costText.text = "$" + myCost;
		// The remove-ads label is optional; buttons without it skip this step.
		if (removeAdText != null) {
			if (GameObject.FindGameObjectWithTag("TextManager") != null) {
				removeAdText.font = GameObject.FindGameObjectWithTag ("TextManager").GetComponent<LocalizeScript> ().getFontAsset (2);
				removeAdText.text = "+ " + GameObject.FindGameObjectWithTag ("TextManager").GetComponent<LocalizeScript> ().getLocalizedString ("REMOVE ADS").ToLower ();
			} else {
				removeAdText.text = "+ remove ads";
			}
		}
		myID = thisID;
	}
}
