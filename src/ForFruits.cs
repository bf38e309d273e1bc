using UnityEngine;

/// <summary>
/// Marker component; ItemCollect counts a fruit only when the entered trigger carries it.
/// </summary>
public class ForFruits : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
