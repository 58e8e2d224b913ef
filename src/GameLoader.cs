/*
 * Runs the loading screen. It starts loading "SceneMain" asynchronously with activation held back,
 * plays a splash movie and checks the save for Facebook login. It then reports progress until
 * Unity's held-back load stops at 0.9. On a first launch the scene activates at once. Otherwise
 * the play buttons appear and OnPlayPressed releases activation. For a logged-in Facebook user,
 * Get fetches a remote save and replaces the local state.json when the remote one shows more play
 * time.
 */
using CI.HttpClient;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameLoader : MonoBehaviour
{
    [System.Serializable]
    public struct FBInfoStruct
    {
        public bool isLoggedIn;
        public string userId;
    }

    public Image progressImage;
    public Text progressText;
    public Text versionText;
    public Text fbIdText;
    private string stringLoading;
    public GameObject uiSplash, uiProgress, uiPlayButtons, buttonConnectFB, textFBWarning;

    /// <summary>
    /// Scratch PersistentDataManager that receives the remote save, so it can be compared before
    /// any local data changes.
    /// </summary>
    private PersistentDataManager dummyDataManager;

    #region Cloud save
    private AsyncOperation asyncLoader;
    private string fileName;
    #endregion

    public PersistentDataManager _dataManager;

    private void Start()
    {
        _dataManager = PersistentDataManager.Instance;

        // The same path that Get overwrites with the remote save before calling Load.
        fileName = Application.persistentDataPath + "/state.json";

        stringLoading = Evolution.Localizator.GetLoc("sys_loading");

        dummyDataManager = new PersistentDataManager();

        uiSplash.SetActive(false);
        uiProgress.SetActive(false);
        uiPlayButtons.SetActive(false);
        buttonConnectFB.SetActive(false);
        fbIdText.gameObject.SetActive(false);

        progressImage.fillAmount = 0;
        progressText.text = stringLoading + ": " + "0%";
        versionText.text = Evolution.Localizator.GetLoc("sys_version") + " " + Application.version;

        // The coroutine runs synchronously up to its first yield, so asyncLoader is already set
        // when Update first runs.
        StartCoroutine(LoadGame());
    }

    private void Update()
    {
        // Adds 0.1 so the bar reads full once the held-back load stops at 0.9. For example,
        // progress 0.5 gives fill 0.6 and "60%".
        progressImage.fillAmount = (asyncLoader.progress) + 0.1f;
        progressText.text = stringLoading + ": " + (int)(asyncLoader.progress * 100 + 10) + "%";
    }

    private System.Collections.IEnumerator LoadGame()
    {
        asyncLoader = SceneManager.LoadSceneAsync("SceneMain");
        // With activation disabled, progress stops at 0.9 until OnPlayPressed sets this to true.
        asyncLoader.allowSceneActivation = false;

        Handheld.PlayFullScreenMovie("SplashScreen.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);

        CheckSaveFile();

        _dataManager.appVersion = Application.version;

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        uiSplash.SetActive(true);
        uiProgress.SetActive(true);

        while (asyncLoader.progress < 0.9f)
        {
            Debug.Log(asyncLoader.progress);
            // Here the fill is scaled by 1/0.9 instead, so progress 0.45 gives fill 0.5. The text
            // still adds 10 and shows 55%.
            progressImage.fillAmount = (asyncLoader.progress / 0.9f);
            progressText.text = stringLoading + ": " + (int)(asyncLoader.progress * 100 + 10) + "%";
            yield return null;
        }

        // A launchedTimes of 0 means no earlier launch was counted, so the scene activates without
        // waiting for the play button.
        if (_dataManager.launchedTimes < 1)
        {
            OnPlayPressed();
        }
        else
        {
            yield return new WaitForSeconds(1);
            progressImage.fillAmount = 1;
            progressText.text = stringLoading + ": 100%";
            uiPlayButtons.SetActive(true);
            uiProgress.SetActive(false);
        }
    }

    public void OnPlayPressed()
    {
        asyncLoader.allowSceneActivation = true;
    }

    public void OnFbConnectPressed()
    {
        FacebookManager.instance.InitiateFBLogin();
    }

    private void CheckSaveFile()
    {
        // The Facebook button and warning only appear when a save exists. With no save, both stay
        // hidden as set in Start.
        if (_dataManager.IsDataSaved())
        {
            if (_dataManager.FBInfo.isLoggedIn)
            {
                buttonConnectFB.SetActive(false);
                textFBWarning.SetActive(false);
                fbIdText.gameObject.SetActive(true);
                fbIdText.text = "FB Id: " + PersistentDataManager.Instance.FBInfo.userId;
                Get();
            }
            else
            {
                buttonConnectFB.SetActive(true);
                textFBWarning.SetActive(true);
            }
        }
    }
    public void Get()
    {
        HttpClient client = new HttpClient();
        // The user id is sent as a query parameter, and the callback runs later when the response
        // arrives.
        client.Get(new System.Uri(PersistentDataManager.serverUrl + "?user_id=" + _dataManager.FBInfo.userId), HttpCompletionOption.AllResponseContent, r =>
        {
            if (r.IsSuccessStatusCode && r.HasContent)
            {
                string response = r.ReadAsString();
                if (response != string.Empty)
                {

                    JsonUtility.FromJsonOverwrite(response, dummyDataManager);
                    Debug.Log("Local timePlayed: " + _dataManager.timePlayed);
                    Debug.Log("Remote timePlayed: " + dummyDataManager.timePlayed);
                    // The remote copy wins only with strictly more timePlayed. For example, local
                    // 120 against remote 300 rewrites state.json with the raw response and reloads
                    // it, while equal values keep the local save.
                    if (_dataManager.timePlayed < dummyDataManager.timePlayed)
                    {
                        Debug.Log("Rewriting local save with remote version");
                        System.IO.File.WriteAllText(fileName, response);
                        _dataManager.Load();
                    }
                }
                else
                {
                    Debug.Log("--!!Something went wrong with server or remote save!!--");
                }
            }
        });
    }
}
