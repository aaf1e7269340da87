/*
 * Hooks sceneLoaded in Awake. When the main scene loads, LoadInGame initialises the in-game
 * managers in order, shows the main view and offers offline earnings. It then hides the loading
 * mask, with a frame yielded between steps.
 */
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManager : SingletonMono<GameManager>
{
    private void Awake()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    public IEnumerator DoInitalize()
    {
        yield return null;
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        if(scene.buildIndex == SceneIndex.MainScene)
		{
            StartCoroutine(LoadInGame());
		}
    }

    public IEnumerator LoadInGame()
	{
        yield return null;
        yield return StartCoroutine(IngameManager.I.DoInitalize());
        yield return StartCoroutine(FruitFieldManager.I.DoInitalize());

        yield return null;
        ViewManager.SwitchView(ViewIndex.MainView);

        yield return null;

        // Based on lastLogout from the previous session; the dialog appears only when the amount
        // is positive.
        int offline_money = DataManager.I.GetOflineMoney();
        if(offline_money > 0)
		{
            OfflineDialogParam p = new OfflineDialogParam(offline_money);
            DialogManager.Show(DialogIndex.OfflineEarningsDialog, p);
        }

        yield return null;
        GlobalUI.I.HideLoading();
	}



}
