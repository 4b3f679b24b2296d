/*
 * Hides all child images of a grid at start, can mirror another grid's padding, cell size and
 * spacing, and shows or hides buttons made of two images each.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighlightButton : MonoBehaviour
{ 
	
	public GridLayoutGroup otherGrid;
	private GridLayoutGroup thisGrid;
	public Image[] childImages;
	
	void Awake()
	{
		
	}
	
	// Use this for initialization
	void Start()
	{
		thisGrid = GetComponent<GridLayoutGroup> ();
		// GetComponentsInChildren also returns an Image on this object itself, which would take
		// index 0.
		childImages = GetComponentsInChildren<Image> ();
		if (childImages != null) {
			foreach (Image gridImage in childImages) {
				gridImage.color = Color.clear;
			}
		}
	}

	public void Init()
	{
		Invoke ("Copy", 0.1f);
	}
	
	private void Copy()
	{
		if (thisGrid != null) {
			thisGrid.padding = otherGrid.padding;
			thisGrid.cellSize = otherGrid.cellSize;
			thisGrid.spacing = otherGrid.spacing;
		}
	}

	public void ShowButton(int num, bool show)
	{
		Color newCol = show ? Color.white : Color.clear;
		if (childImages != null)
		{
			// Button num uses images 2·num and 2·num+1, e.g. num 3 uses 6 and 7; num must keep
			// both inside the array.
			if (childImages[num * 2] != null)
			{
				childImages[num * 2].color = newCol;
			}
			if (childImages[num * 2 + 1] != null)
			{
				childImages[num * 2 + 1].color = newCol;
			}
		}
	}
}
