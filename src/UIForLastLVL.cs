/*
 * Shows the final-level panel; PlayerControl calls OnPanel through the static Instance on touching
 * LEnd.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class UIForLastLVL : MonoBehaviour
{
    public static UIForLastLVL Instance;
    [SerializeField] GameObject panel;
    
    
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    public void OnPanel()
    {
        panel.gameObject.SetActive(true);
    }
}
