/*
 * Start sets the slider from the saved "Volume" preference, and every frame the AudioSource's
 * volume is written back to that preference.
 */
using UnityEngine;
using UnityEngine.UI;

public class Volume : MonoBehaviour
{
    [SerializeField] private AudioSource audioSrc;
    [SerializeField] private Slider sliderVol;
    [SerializeField]  private float volumeValue;
    void Awake()
    {
        audioSrc = GetComponent<AudioSource>();
    }
    private void Start()
    {
        sliderVol.value = PlayerPrefs.GetFloat("Volume");
    }
    // Update is called once per frame
    void Update()
    {
        SetVolume();
    }
    public void SetVolume()
    {
        // Saves the source's current volume, not the slider's value.
        volumeValue = audioSrc.volume;
        PlayerPrefs.SetFloat("Volume", volumeValue);
    }
}
