/*
 * Runs the in-game HUD. Each frame it shows the kept fruit count, cycles the images once per
 * second, and passes pause, resume and restart to GameManager while toggling the pause panel.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;
    [SerializeField] Sprite[] images;
    [SerializeField] Text fruitsCounter;
    [SerializeField] Image image;
    [SerializeField] GameObject panel;
    
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        SlideShow();
    }

    // Update is called once per frame
    void Update()
    {
        FruitsCounter();
    }
    public void FruitsCounter()
    {
        fruitsCounter.text = ResourseManager.KeepingFruits.ToString();
        // Negative counts are displayed as 0.
        if(ResourseManager.KeepingFruits <= 0)
        {
            fruitsCounter.text = "0";
        }
    }

    public async void SlideShow()
    {
        int i = 0;
        // The loop ends when images is empty or the image is destroyed; otherwise i wraps to 0 and
        // it runs on.
        while (i < images.Length && image)
        {
            image.sprite = images[i];
            i++;
            if(i >= images.Length)
            {
                i = 0;
            }
            // Task.Delay ignores Time.timeScale, so the slideshow keeps running while paused.
            await Task.Delay(1000);
        }
    }
    public void Pause()
    {
        GameManager.Instance.Pause();
        panel.gameObject.SetActive(true);
    }
    public void PauseCancel()
    {
        GameManager.Instance.PauseCancel();
        panel.gameObject.SetActive(false);
    }
    public void RestartGame()
    {
        GameManager.Instance.RestartGame();
    }
}
