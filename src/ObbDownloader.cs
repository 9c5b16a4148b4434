/*
 * Makes sure the main expansion data file is on the device before the game moves on to the next
 * scene. Start keeps the screen awake and asks the platform downloader for the storage folder. If
 * there is no folder, it shows an error message and stops. Otherwise a coroutine checks for the
 * main file path once a second and animates a dotted "Downloading" label. From time to time it
 * asks the downloader to fetch again. Once a path appears, it calls LoadNextLevel.
 */
using UnityEngine;

public class ObbDownloader : MonoBehaviour
{
    [SerializeField]
    private GUIText infoLabel;

    public GUIText InfoLabel { get { return infoLabel; } }

    /// <summary>
    /// Set by TryToLoadGameData before the coroutine starts; GetOBBData reads it for both file
    /// lookups.
    /// </summary>
    private string expPath;

    private void Start()
    {
        InfoLabel.text = "Loading";
        // Keeps the device awake while a download that can take a long time is running.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        TryToLoadGameData();
    }

    private void TryToLoadGameData()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("TryToLoadData");
        }

        expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath == null)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("expPath == null");
            }

            InfoLabel.text = "External storage is not available. Please check if SD card is present and try again.";
        }
        else
        {
            StartCoroutine(GetOBBData(LoadNextLevel));
        }
    }

    /// <summary>
    /// Calls onDataGet once, and only after the main file path is non-empty. The patch path is read
    /// once before the loop and is only logged.
    /// </summary>
    protected System.Collections.IEnumerator GetOBBData(System.Action onDataGet)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("GetOBBData");
        }

        string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
        string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);

        if (string.IsNullOrEmpty(mainPath))
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("FetchOBB 1");
            }

            GooglePlayDownloader.FetchOBB();

            int dotCounter = 0;
            // This starts above 3 and is only raised in the else branch, so every pass takes the
            // label-update branch and the dots advance once per second.
            int loopsSinceLastDotChange = 5;

            int refetchCounter = 0;
            int refetchDelay = 10;

            while (string.IsNullOrEmpty(mainPath))
            {
                if(loopsSinceLastDotChange > 3)
                {
                    dotCounter++;
                    // Trace: the count goes 1, 2, 3, 4, 5, 0, 1, so the label shows between zero
                    // and five dots.
                    dotCounter %= 6;

                    System.Text.StringBuilder downloadingText = new System.Text.StringBuilder("Downloading");

                    for (int i = 0; i < dotCounter; i++)
                    {
                    	downloadingText.Append(".");
                    }
                    
                    InfoLabel.text = downloadingText.ToString();

                    refetchCounter++;
                    // The counter rises once per updated pass and fetches again when it reaches
                    // 11. That gives a fresh FetchOBB roughly every 11 seconds after the first.
                    if (refetchCounter > refetchDelay)
                    {
                        refetchCounter = 0;

                        GooglePlayDownloader.FetchOBB();
                    }
                }
                else
                {
                    loopsSinceLastDotChange++;
                }

                yield return new WaitForSeconds(1);

                if (Debug.isDebugBuild)
                {
                    Debug.Log("GetMainOBBPath");
                }

                mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            }
        }

        if (Debug.isDebugBuild)
        {
            Debug.Log(string.Format("Main path to obb: {0}", mainPath));
            Debug.Log(string.Format("Patch path to obb: {0}", patchPath));
        }

        onDataGet();
    }

    void LoadNextLevel()
    {
        InfoLabel.text = "Loading";
        // Loads by build index. For example, if this is scene 0, scene 1 is loaded next.
        Application.LoadLevel(Application.loadedLevel + 1);
    }
}
