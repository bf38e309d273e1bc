/*
 * Empty marker component that GameManager adds to or removes from its end object.
 */
using UnityEngine;

public class End : MonoBehaviour
{   
}
