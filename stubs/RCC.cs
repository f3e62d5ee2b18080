// Stand-in for the RCC car-controller asset: the fields the scripts set; it drives no car.
using UnityEngine;

public class RCC_AIWaypointsContainer : MonoBehaviour
{
    public Transform target;
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
    public Rigidbody playerRigid;
}

public class RCC_CarControllerV3 : MonoBehaviour { }
