/*
 * Wraps scene loading and the active build index behind a static Instance; the first Awake claims
 * Instance, and later ones leave it unchanged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManage : MonoBehaviour
{
    #region values&methods

    public static SceneManage Instance;
    /// <summary>
    /// Set in the inspector; PlayerControl loads this index when the player reaches an End object.
    /// </summary>
    public int sceneIndex;

    private void Awake()   
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    public void SwitchScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
    public void NumSwitchScene(int scene)
    {
        SceneManager.LoadScene(scene);
    }
    public int SceneIndex()
    {
        return SceneManager.GetActiveScene().buildIndex;
    }
    #endregion // values&methods
}
