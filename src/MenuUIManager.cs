/*
 * Controls the main menu. Awake loads saved totals and the purchase flag from PlayerPrefs, but
 * every Update replaces the totals with PlayerControl's static counters, redraws the three texts
 * and unlocks level buttons. Start locks every level button but the first and hides the warning,
 * error and secret-level panels. Button handlers start a level after a 500 ms transition, open or
 * offer the secret levels, spend 150 fruits on them, and save the counters and flag before
 * quitting.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuUIManager : MonoBehaviour
{
    public static MenuUIManager Instance;
    [SerializeField] private Text totalCountFruits;
    [SerializeField] private Text totalCountDeaths;
    [SerializeField] private Text totalCompletedLevels;
    [SerializeField] private Sprite[] unlockedLevelsIcn;
    [SerializeField] private Sprite blockedLevelsIcn;
    [SerializeField] private GameObject[] lockedLevelsIcn;
    [SerializeField] private GameObject warning;
    [SerializeField] private GameObject buyingErr;
    [SerializeField] private GameObject secretLevels;
    [SerializeField] private GameObject selectSecretLevel;
    /// <summary>
    /// Saved first-launch flag; it reads 0 until SetButtonOff stores 1.
    /// </summary>
    public int repeatTimes;

    int totalFruits;
    int totaldeaths;
    int totallevels;

    /// <summary>
    /// Completed-level count that drives AccessToLevel; each value i below it unlocks button i + 1.
    /// </summary>
    int _levelIndex;

    /// <summary>
    /// Static, so the purchase flag outlives scene loads within a session. ForBuy sets it to 1, and
    /// ButtonClicked treats 1 or more as bought.
    /// </summary>
    static int buyIndex;
    public static int BuyIndex { get { return buyIndex; } }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // These saved values last only until the first Update, which overwrites them with
        // PlayerControl's values.
        _levelIndex = PlayerPrefs.GetInt("TotalLevels");
        totallevels = PlayerPrefs.GetInt("TotalLevels");
        totalFruits = PlayerPrefs.GetInt("TotalFruits");
        totaldeaths = PlayerPrefs.GetInt("TotalDeaths");
        buyIndex = PlayerPrefs.GetInt("buyIndex");
    }

    void Start()
    {
        repeatTimes = PlayerPrefs.GetInt("repeatTimes");
        SetButtonOff();
        warning.SetActive(false);
        buyingErr.SetActive(false);
        secretLevels.SetActive(false);
    }

    void Update()
    {
        // Both _levelIndex and totallevels mirror PlayerControl.TotalLevels every frame.
        _levelIndex = PlayerControl.TotalLevels;
        totalFruits = PlayerControl.TotalFruits;
        totaldeaths = PlayerControl.TotalDeaths;
        totallevels = PlayerControl.TotalLevels;

        TotalCountFruits();
        TotalCountDeaths();
        TotalCountCompletedLevels();
        AccessToLevel();
    }

    public async void StartLevel(int number)
    {
        // The scene switch waits 500 ms so the transition plays first; the await returns control
        // to Unity meanwhile.
        Transition.Instance.TransitionOn();
        await Task.Delay(500);
        SceneManage.Instance.NumSwitchScene(number);
    }

    void TotalCountFruits()
    {
        totalCountFruits.text = totalFruits.ToString();
    }

    void TotalCountDeaths()
    {
        totalCountDeaths.text = totaldeaths.ToString();
    }

    void TotalCountCompletedLevels()
    {
        totalCompletedLevels.text = totallevels.ToString();
    }

    /// <summary>
    /// Locks every level button except index 0 each time the menu opens, and AccessToLevel unlocks
    /// the reached ones. On the first launch, while the saved repeatTimes is below 1, it also saves
    /// repeatTimes and enables the secret-level button.
    /// </summary>
    void SetButtonOff()
    {
        for (int i = 1; i < lockedLevelsIcn.Length; i++)
        {
            lockedLevelsIcn[i].GetComponent<Button>().enabled = false;
        }

        if(repeatTimes < 1)
        {
            repeatTimes = 1;
            // Saving repeatTimes = 1 marks the first launch as done.
            PlayerPrefs.SetInt("repeatTimes", repeatTimes);
            selectSecretLevel.GetComponent<Button>().enabled = true;
        }
    }

    void AccessToLevel()
    {
        // Cases 1 to 9 run the same loop. For example, _levelIndex 3 gives buttons 1, 2 and 3
        // their unlocked sprites and enables them. Button 0 is never changed here, and 0 or a
        // negative value unlocks nothing.
        switch (_levelIndex)
        {
            case 1:
                {
                    for (int i = 0; i < _levelIndex; i++)
                    {
                        lockedLevelsIcn[i + 1].GetComponent<Image>().sprite = unlockedLevelsIcn[i + 1];
                        lockedLevelsIcn[i + 1].GetComponent<Button>().enabled = true;
                    }
                }
                break;

            case 2:
                {
                    for (int i = 0; i < _levelIndex; i++)
                    {
                        lockedLevelsIcn[i + 1].GetComponent<Image>().sprite = unlockedLevelsIcn[i + 1];
                        lockedLevelsIcn[i + 1].GetComponent<Button>().enabled = true;
                    }
                }
                break;

            case 3:
                {
                    for (int i = 0; i < _levelIndex; i++)
                    {
                        lockedLevelsIcn[i + 1].GetComponent<Image>().sprite = unlockedLevelsIcn[i + 1];
                        lockedLevelsIcn[i + 1].GetComponent<Button>().enabled = true;
                    }
                }
                break;

            case 4:
                {
                    for (int i = 0; i < _levelIndex; i++)
                    {
                        lockedLevelsIcn[i + 1].GetComponent<Image>().sprite = unlockedLevelsIcn[i + 1];
                        lockedLevelsIcn[i + 1].GetComponent<Button>().enabled = true;
                    }
                }
                break;

            case 5:
                {
                    for (int i = 0; i < _levelIndex; i++)
                    {
                        lockedLevelsIcn[i + 1].GetComponent<Image>().sprite = unlockedLevelsIcn[i + 1];
                        lockedLevelsIcn[i + 1].GetComponent<Button>().enabled = true;
                    }
                }
                break;

            case 6:
                {
                    for (int i = 0; i < _levelIndex; i++)
                    {
                        lockedLevelsIcn[i + 1].GetComponent<Image>().sprite = unlockedLevelsIcn[i + 1];
                        lockedLevelsIcn[i + 1].GetComponent<Button>().enabled = true;
                    }
                }
                break;

            case 7:
                {
                    for (int i = 0; i < _levelIndex; i++)
                    {
                        lockedLevelsIcn[i + 1].GetComponent<Image>().sprite = unlockedLevelsIcn[i + 1];
                        lockedLevelsIcn[i + 1].GetComponent<Button>().enabled = true;
                    }
                }
                break;

            case 8:
                {
                    for (int i = 0; i < _levelIndex; i++)
                    {
                        lockedLevelsIcn[i + 1].GetComponent<Image>().sprite = unlockedLevelsIcn[i + 1];
                        lockedLevelsIcn[i + 1].GetComponent<Button>().enabled = true;
                    }
                }
                break;

            case 9:
                {
                    for (int i = 0; i < _levelIndex; i++)
                    {
                        lockedLevelsIcn[i + 1].GetComponent<Image>().sprite = unlockedLevelsIcn[i + 1];
                        lockedLevelsIcn[i + 1].GetComponent<Button>().enabled = true;
                    }
                }
                break;

            default:
                {
                    // At 10 or more, buttons 1 to 10 unlock, so both sprite and button arrays need
                    // at least 11 entries.
                    if (_levelIndex >= 10)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            lockedLevelsIcn[i + 1].GetComponent<Image>().sprite = unlockedLevelsIcn[i + 1];
                            lockedLevelsIcn[i + 1].GetComponent<Button>().enabled = true;
                        }
                    }
                }
                break;
        }
        
        if (_levelIndex >= 10)
        {
            lockedLevelsIcn[10].GetComponent<Image>().sprite = unlockedLevelsIcn[10];
            lockedLevelsIcn[10].GetComponent<Button>().enabled = true;
        }

    }

    public void ButtonClicked()
    {
        // A flag of 0 or less shows the purchase warning; 1 or more opens the secret levels
        // directly.
        if (buyIndex <= 0)
        {
            warning.SetActive(true);
        }

        else if (buyIndex >= 1)
        {
            secretLevels.SetActive(true);
        }
    }

    public void ForBuy()
    {
        // Example: with 200 fruits and no purchase, buyIndex becomes 1 and
        // PlayerControl.TotalFruits drops to 50. A later call does nothing while 150 or more
        // remain, and it shows the error panel once fewer than 150 remain.
        if (totalFruits >= 150 && buyIndex <= 0)
        {
            buyIndex = 1;
            Debug.Log("-150fr");
            // The cost is taken from KeepingFruits and from PlayerControl's total, which the menu
            // shows on the next Update and Exit saves.
            ResourseManager.KeepingFruits -= 150;
            PlayerControl.TotalFruits -= 150;

            warning.SetActive(false);
            secretLevels.SetActive(true);
        }

        else if(totalFruits < 150)
        {
            buyingErr.SetActive(true);
        }
    }

    public void Exit()
    {
        // Saves PlayerControl's statics, not this class's per-frame copies, right before
        // Application.Quit, which does not stop play mode in the editor.
        PlayerPrefs.SetInt("TotalLevels", PlayerControl.TotalLevels);
        PlayerPrefs.SetInt("TotalFruits", PlayerControl.TotalFruits);
        PlayerPrefs.SetInt("TotalDeaths", PlayerControl.TotalDeaths);
        PlayerPrefs.SetInt("buyIndex", buyIndex);
        Debug.Log("Exit");
        Application.Quit();
    }
}
