/*
 * A loading screen that frees unused assets and runs garbage collection, then loads
 * GameMaster.Instance.LevelToLoad. It shows progress in a fill bar and a percentage label. With a
 * Pro license it loads asynchronously and reports real progress. Without one it animates the bar
 * over about four seconds and then loads the scene in one blocking call.
 */
using UnityEngine;
using System.Collections;

public class SceneLoader : MonoBehaviour {
	[SerializeField]
	private GUIText loadingText;

	[SerializeField]
	private UIFilledSprite loadingBar;

	private AsyncOperation asyncLoading;

	private string loadingPercentageText = "0%";

	[SerializeField]
	private float textUpdateTime = 0.5f;

	void Start () 
	{
		// WaitForSeconds and Time.deltaTime follow the time scale, so setting it to 1 keeps the
		// delays and the fake progress moving.
		Time.timeScale = 1.0f;
		if(Application.HasProLicense())
		{
			StartCoroutine (reloadingScenes ());
		}
		else
		{
			StartCoroutine (fakeReloadingScenes ());
		}
	}


	private IEnumerator reloadingScenes()
	{
		yield return null;

		// Yielding on the unload operation waits until unused assets have been released.
		yield return Resources.UnloadUnusedAssets();
		yield return new WaitForSeconds(0.5f);

		System.GC.Collect ();

		yield return new WaitForSeconds(0.5f);

		asyncLoading = Application.LoadLevelAsync (GameMaster.Instance.LevelToLoad);

		yield return null;

		int barFillCount = 0;
		if (null != asyncLoading) 
		{
			while (!asyncLoading.isDone) 
			{
				float percentLoaded = asyncLoading.progress;
				loadingBar.fillAmount = percentLoaded;				

				// The bar updates every frame, but the percentage text is skipped for the first
				// four frames.
				if(barFillCount > 3)
				{
					int percentRounded = Mathf.RoundToInt(percentLoaded*100);
					loadingPercentageText = percentRounded.ToString() + " %.";
					loadingText.text = "Loading " + loadingPercentageText;
					Debug.Log ("Refreshing: " + loadingPercentageText);
				}

				barFillCount++;

				yield return null;
			}
			// Set once the operation is done, whatever the last progress value was.
			loadingText.text = "Loading 100%";
			yield return new WaitForEndOfFrame();
		}
	}

	private IEnumerator fakeReloadingScenes()
	{
		yield return null;

		yield return Resources.UnloadUnusedAssets();
		yield return new WaitForSeconds(0.5f);
		
		System.GC.Collect ();
		
		yield return new WaitForSeconds(0.5f);

		float percentLoaded = 0.0f;
		while (percentLoaded < 1.0f)
		{
			loadingBar.fillAmount = percentLoaded;
			
			int percentRounded = Mathf.RoundToInt(percentLoaded*100);
			loadingPercentageText = percentRounded.ToString() + " %.";
			loadingText.text = "Loading " + loadingPercentageText;

			yield return new WaitForEndOfFrame();

			// Adds 0.25 per second, so the bar fills in about four seconds; at 60 fps each frame
			// adds about 0.004.
			percentLoaded += Time.deltaTime*0.25f;
		}
		percentLoaded = 1.0f;
		loadingBar.fillAmount = percentLoaded;

		yield return new WaitForSeconds(0.5f);

		Application.LoadLevel (GameMaster.Instance.LevelToLoad);
	}
}
