/*
 * Static fields hold the chosen car, level and boxer for other scripts.
 */
using UnityEngine;

public class Appcontroller : MonoBehaviour
{
    public static int CarIdToAssign;
    public static int SelectedLevel;
    public static int SelectedBoxer;
    void Start()
    {
    }
    void Update()
    {
        
    }
}
