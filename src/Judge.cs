using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the match: pausing, and its end at the frag limit or when the time limit has run out.
/// </summary>
public class Judge : MonoBehaviour
{
	public GameObject[] pausePanels;
	/// <summary>
	/// The ways back to the menu that the match end shows.
	/// </summary>
	public GameObject[] menuButtons;
	private bool over;

	private void Update()
	{
		if (over)
		{
			return;
		}

		var players = FindObjectsOfType<Health>();
		var timelimit = Settings.Instance.timelimit;
		if (players.Any(p => p.frags >= Settings.Instance.fraglimit) ||
			(timelimit > 0 && Time.timeSinceLevelLoad >= timelimit * 60))
		{
			over = true;
			foreach (var hud in FindObjectsOfType<HUD>())
			{
				hud.ShowResult();
			}
			SetActive(menuButtons, true);
			Time.timeScale = 0.0f;
		}
	}

	public void Pause()
	{
		if (over)
		{
			return;
		}

		Time.timeScale = 0.0f;
		SetActive(pausePanels, true);
	}

	public void Resume()
	{
		Time.timeScale = 1.0f;
		SetActive(pausePanels, false);
	}

	public void Menu()
	{
		SceneManager.LoadSceneAsync("menu");
	}

	private static void SetActive(GameObject[] objects, bool active)
	{
		foreach (var o in objects)
		{
			o.SetActive(active);
		}
	}
}
