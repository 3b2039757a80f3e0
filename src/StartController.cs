/*
 * Drives the start screen. Start selects the saved frag and time limits in two ScrollSnap pickers.
 * Each index change parses the chosen child's Text label and saves it to Settings, and StartGame
 * loads the game scene once the ad callback runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartController : MonoBehaviour
{
	public ScrollSnap fraglimit, timelimit;
	public GameObject start, indicator;
	private AsyncOperation operation;

	private void Start()
	{
		SetScrollSnapValue(fraglimit, Settings.Instance.fraglimit);
		SetScrollSnapValue(timelimit, Settings.Instance.timelimit);
		Time.timeScale = 1.0f;
	}

	private void SetScrollSnapValue(ScrollSnap scrollSnap, int value)
	{
		var scrollRect = scrollSnap.GetComponent<ScrollRect>();
		var content = scrollRect.content;

		for (int i = 0; i < content.childCount; i++)
		{
			var text = content.GetChild(i).GetComponent<Text>();
			var numericValue = 0;
			// A label that does not parse leaves 0; if no label matches the saved value, the
			// picker's target is left as it was.
			int.TryParse(text.text, out numericValue);

			if (numericValue == value)
			{
				scrollSnap.SetTarget(i);
				break;
			}
		}
	}

	public void FraglimitChanged(int index)
	{
		var scrollRect = fraglimit.GetComponent<ScrollRect>();
		var content = scrollRect.content;
		var text = content.GetChild(index).GetComponent<Text>();
		var numericValue = 0;
		int.TryParse(text.text, out numericValue);
		Settings.Instance.fraglimit = numericValue;
		Settings.Instance.Save();
	}

	public void TimelimitChanged(int index)
	{
		var scrollRect = timelimit.GetComponent<ScrollRect>();
		var content = scrollRect.content;
		var text = content.GetChild(index).GetComponent<Text>();
		var numericValue = 0;
		int.TryParse(text.text, out numericValue);
		Settings.Instance.timelimit = numericValue;
		Settings.Instance.Save();
	}

	public void OpenFacebookPage()
	{
		Application.OpenURL("https://www.facebook.com/examplegamepage");
	}

	public void StartGame()
	{
		AdHelper.ShowAd(() => {
			start.SetActive(false);
			indicator.SetActive(true);
			// The scene load only starts inside the ShowAd callback, after the start button is
			// hidden and the indicator shown.
			SceneManager.LoadSceneAsync("test");
		});
	}
}
