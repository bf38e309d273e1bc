/*
 * Adds one to both fruit counters when its trigger touches an object with ForFruits.
 */
using UnityEngine;

public class ItemCollect : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.GetComponent<ForFruits>())
        {
            ResourseManager.KeepingFruits++;
            ResourseManager.Fruits++;
        }
    }
}
