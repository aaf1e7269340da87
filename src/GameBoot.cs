/*
 * Boot sequence: caps the frame rate at 45 and initialises DOTween. It then runs config loading,
 * save loading and GameManager setup in that order, because the save logic reads config. After a
 * half-second wait it loads the main scene.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameBoot : MonoBehaviour
{
    private void Start()
    {
        Application.targetFrameRate = 45;
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        StartCoroutine(DoInitalize());
    }

    private IEnumerator DoInitalize()
	{
        yield return StartCoroutine(ConfigManager.I.ProgressLoadConfig());
        yield return StartCoroutine(DataManager.I.DoInitalize());
        yield return StartCoroutine(GameManager.I.DoInitalize());

        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(SceneIndex.MainScene);
    }
}
