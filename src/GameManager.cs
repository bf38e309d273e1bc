/*
 * Scene-wide singleton for pause, restart, return to menu and window or cursor hotkeys. Pause is
 * marked by a timeScale of 0.001, and each Update derives onPause from it, so R restarts only when
 * not paused. Restart and BackToMenu subtract this run's fruits from KeepingFruits, zero them,
 * request the scene switch and then undo the pause. Start reads EndIndex from PlayerPrefs to add
 * or remove the End marker on the end object.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    [SerializeField] private GameObject end;
    
    bool onPause;
    bool inMenu;

    static int endIndex;
    public static int EndIndex { get { return endIndex; } set { endIndex = value; } }

    void Awake()
    {
        // Only the first instance to wake is stored; later ones leave Instance unchanged.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        // A missing key reads as 0, so a fresh save adds End to the end object.
        EndIndex = PlayerPrefs.GetInt("EndIndex");
        Debug.Log(EndIndex);
        if(EndIndex == 0)
        {
            end.AddComponent<End>();
        }

        else if(EndIndex > 0)
        {
            Destroy(end.GetComponent<End>());
        }
    }

    void Update()
    {
        // Only the exact 0.001 value that Pause sets counts as paused; any other scale counts as
        // running.
        if(Time.timeScale == 0.001f)
        {
            onPause = true;
        }

        else
        {
            onPause = false;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIManager.Instance.Pause();
        }

        if (!onPause && Input.GetKeyDown(KeyCode.R))
        {
            RestartGame();
        }     

        // Scene index 0 counts as the menu, where Pause does nothing.
        if (SceneManage.Instance.SceneIndex() == 0)
        {
            inMenu = true;
        }

        else
        {
            inMenu = false;
        }

        if (Input.GetKeyDown(KeyCode.F11))
        {
            Debug.Log("F11");
            Screen.fullScreen = !Screen.fullScreen;
        }

        if (Input.GetKeyDown(KeyCode.F1))
        {

            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        // F1 frees and shows the cursor; the right mouse button locks and hides it again.
        if (Input.GetMouseButtonDown(1))
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
    }

    public void Pause()
    {
        if (!inMenu)
        {
            Time.timeScale = 0.001f;
            PlayerControl.BlockMoveX = true;
            PlayerControl.BlockMoveY = true;
        }
    }

    public void PauseCancel()
    {
        Time.timeScale = 1f;
        PlayerControl.BlockMoveX = false;
        PlayerControl.BlockMoveY = false;
    }

    public void RestartGame()
    {
        // Example: KeepingFruits 40 with 5 fruits this run becomes 35 and Fruits becomes 0.
        ResourseManager.KeepingFruits -= ResourseManager.Fruits;
        ResourseManager.Fruits = 0;
        SceneManage.Instance.NumSwitchScene(SceneManage.Instance.SceneIndex());
        // The pause is undone after the scene switch is requested so a restart from pause does
        // not start frozen or with the player's movement blocked.
        PauseCancel();
    }

    public void BackToMenu(int index)
    {
        ResourseManager.KeepingFruits -= ResourseManager.Fruits;
        ResourseManager.Fruits = 0;
        SceneManage.Instance.NumSwitchScene(index);
        PauseCancel();
    }
}
