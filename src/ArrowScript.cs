using UnityEngine;

/// <summary>
/// Turns this object to face parkingPoint every frame as a guide pointer.
/// </summary>
public class ArrowScript : MonoBehaviour
{
   public GameObject parkingPoint;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(parkingPoint.transform);
    }
}
