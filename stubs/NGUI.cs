// Stand-in for the NGUI widgets: a label that holds its text, and the helper that shows or hides
// an object.
using UnityEngine;

public class UILabel
{
	public string text;
}

public static class NGUITools
{
	public static void SetActive (GameObject go, bool state)
	{
		go.SetActive (state);
	}
}
