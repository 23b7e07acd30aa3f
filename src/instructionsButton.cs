/*
 * Each click toggles the menu between its main view and an instructions view. The label swaps
 * between "Instructions" and "Back", and four visibility flags flip together. The play button,
 * title and more-games button share one state, and the instruction text takes the opposite one.
 */
using UnityEngine;

public class instructionsButton : MonoBehaviour {
	public GameObject PlayButton;
	public GameObject TitleDisplay;
	public GameObject PlayMoreGamesButton;
	public UILabel InstructionsLabel;
	public GameObject InstructionText;
	/// <summary>
	/// Starts false while the other three flags start true, so the text is always set opposite to
	/// the other elements.
	/// </summary>
	private bool textOn;
	private string onButton = "Instructions";
	private bool titleOn = true;
	private bool playOn = true;
	private bool playMoreGamesOn = true;
	void Start () {
		InstructionsLabel.text = onButton;

	}
	void OnClick () {
		if(onButton == "Instructions"){
			onButton = "Back";
			InstructionsLabel.text = onButton;
		}else if(onButton == "Back"){
			onButton = "Instructions";
			InstructionsLabel.text = onButton;
		}
		// The flags flip on every click, even if the label matched neither string.
		playOn = !playOn;
		titleOn = !titleOn;
		playMoreGamesOn = !playMoreGamesOn;
		textOn = !textOn;
		NGUITools.SetActive(PlayButton, playOn);
		NGUITools.SetActive(TitleDisplay, titleOn);
		NGUITools.SetActive(PlayMoreGamesButton, playMoreGamesOn);
		NGUITools.SetActive(InstructionText, textOn);
	}
}
