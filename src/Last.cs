using UnityEngine;

/// <summary>
/// Empty script with no behaviour.
/// </summary>
public class Last : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
