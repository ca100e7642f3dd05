/*
 * Loading-scene behaviour: Start asks SceneManager to load the scene in targetScene and pulses the
 * second background between alpha 0 and 0.7 until this object is destroyed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingSceneManager : MonoBehaviour
{

    /// <summary>
    /// Set by SceneManager.LoadSceneLoading just before this scene is loaded.
    /// </summary>
    public static string targetScene = string.Empty;

    [SerializeField]
    private Image imgBg2;

    public void Start()
    {
        SceneManager.Instance.LoadScene(targetScene);
        imgBg2.color = Util.SetAlpha(imgBg2, 0);
        imgBg2.DOFade(0.7f, 0.8f).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnDestroy()
    {
        // Kills the endless yoyo tween so it does not outlive the image.
        imgBg2.DOKill(false);
    }
}
