/*
 * Makes its button turn gray when disabled and keeps its other color settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinigameDownloadView : MonoBehaviour {

	void Start(){
		var button = GetComponent<Button>();
		var colors = button.colors;
		colors.disabledColor = Color.gray;
		button.colors = colors;
	}
}
