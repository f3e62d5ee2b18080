/*
 * Switches the player between walking and driving one of several cars, and turns a finished
 * mission into a level completion. When the Player touches a car, that car's index goes into
 * Appcontroller.CarIdToAssign and the sit button appears. OnSittingButton then hands the camera
 * and controls to PlayerCars at that index, and OnCarLeaveButton puts the walking agent back at
 * the matching entry of CarDoors. The static TaskComplete flag is shared with MyPlayer and with
 * this class's prisoner trigger, and a parking cube completes the level only while that flag is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;
using Invector.CharacterController;

public class CarToControl : MonoBehaviour
{
    public GameObject Agent;
    public GameObject AgentMelee;
    public GameObject RCam;
    public GameObject Rcanvas;
    public GameObject AgentCanvas;
    public GameObject AgentCamera;
    public GameObject Cf2Canvas;
    public GameObject SittingButton;
    public GameObject CarLeaveButton;
    public GameObject CarDoor;
    public Image Joystick1;
    public Image Joystick2;
    public GameObject[] PlayerCars;
    public GameObject[] CarDoors;
    public int CarId;
    public int a;
    public GameObject Arrow;
    public GameObject ArrowPosition;
    public GameObject GM;
    public GameObject WpContainer;
    public GameObject Prisoner;
    public GameManager1 GameMan;
    public GameObject[] PoliceCars;
    /// <summary>
    /// Static, so every car instance and MyPlayer read and write the same flag.
    /// </summary>
    public static bool TaskComplete = false;
    void Start()
    {

        // Cleared on each scene start, because a static keeps its value across scene loads.
        TaskComplete = false;
        GameMan = GM.GetComponent<GameManager1>();
    }

    void Update()
    {
        
    }
    private void OnCollisionEnter(Collision coll)
    {
        // Requires a finished task. Clearing the flag and hiding the cube make LevelComplete fire
        // once, and kinematic mode holds the car in place.
        if(coll.gameObject.tag == "ParkingCube" && TaskComplete)
        {
            TaskComplete = false;
            coll.gameObject.SetActive(false);
            GameMan.LevelComplete();
            GetComponent<Rigidbody>().isKinematic = true;
        }
        if(coll.gameObject.tag == "Player")
        {

            // The car is chosen by its GameObject name. For example, "Spear" sets CarIdToAssign to
            // 1, so PlayerCars[1] and CarDoors[1] must be that car and its door. A name matching
            // none of these leaves CarIdToAssign unchanged but still shows the sit button.
            if (this.gameObject.name == "Boca")
            {
                CarId = 0;
                Appcontroller.CarIdToAssign = 0;
                PoliceCars[0].SetActive(true);
                PoliceCars[1].SetActive(true);
                PoliceCars[2].SetActive(true);
            }
            else if (this.gameObject.name == "Spear")
            {
                CarId = 1;
                Appcontroller.CarIdToAssign = 1;
                PoliceCars[0].SetActive(true);
                PoliceCars[1].SetActive(true);
                PoliceCars[2].SetActive(true);
            }
            else if (this.gameObject.name == "Vulcan")
            {
                CarId = 2;
                Appcontroller.CarIdToAssign = 2;
                PoliceCars[0].SetActive(true);
                PoliceCars[1].SetActive(true);
                PoliceCars[2].SetActive(true);
            }
            else if (this.gameObject.name == "ForceZ")
            {
                CarId = 3;
                Appcontroller.CarIdToAssign = 3;
                PoliceCars[0].SetActive(true);
                PoliceCars[1].SetActive(true);
                PoliceCars[2].SetActive(true);
            }
            else if (this.gameObject.name == "Spear2")
            {
                CarId = 4;
                Appcontroller.CarIdToAssign = 4;
                PoliceCars[0].SetActive(true);
                PoliceCars[1].SetActive(true);
                PoliceCars[2].SetActive(true);
            }
            else if (this.gameObject.name == "Vulcan1")
            {
                CarId = 5;
                Appcontroller.CarIdToAssign = 4;
                PoliceCars[0].SetActive(true);
                PoliceCars[1].SetActive(true);
                PoliceCars[2].SetActive(true);
            }
            else if (this.gameObject.name == "Vulcan (1)")
            {
                CarId = 6;
                Appcontroller.CarIdToAssign = 5;
                PoliceCars[0].SetActive(true);
                PoliceCars[1].SetActive(true);
                PoliceCars[2].SetActive(true);
            }
            SittingButton.SetActive(true);
        }
    }
    private void OnCollisionExit(Collision coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // Hiding the sit button when the player moves off keeps entry tied to touching a car.
            SittingButton.SetActive(false);
        }
    }
    private void OnTriggerEnter(Collider coll)
    {
        // Collecting the prisoner arms TaskComplete for the parking check above and brings in the
        // first three PoliceCars, so that array needs at least three entries.
        if(coll.gameObject.tag == "Prisoner")
        {
            TaskComplete = true;
            Prisoner.SetActive(false);
            coll.gameObject.SetActive(false);
            for (int i = 0; i < 3; i++)
            {
                PoliceCars[i].SetActive(true);
            }
        }
    }
    public void OnSittingButton()
    {
        // Makes the waypoint container target this car.
        WpContainer.GetComponent<RCC_AIWaypointsContainer>().target = gameObject.transform;
        // Camera and controller come from PlayerCars at CarIdToAssign, which the last player
        // collision set, not necessarily from this object.
        RCam.GetComponent<RCC_Camera>().playerCar = PlayerCars[Appcontroller.CarIdToAssign].transform;
        RCam.GetComponent<RCC_Camera>().playerRigid = PlayerCars[Appcontroller.CarIdToAssign].GetComponent<Rigidbody>();
        PlayerCars[Appcontroller.CarIdToAssign].GetComponent<RCC_CarControllerV3>().enabled = true;

        // Level 2 uses the melee agent and other levels the regular one, and OnCarLeaveButton
        // makes the same choice.
        if (Appcontroller.SelectedLevel == 2)
        {
            AgentMelee.SetActive(false);
        }
        else
        {
            Agent.SetActive(false);

        }
        RCam.SetActive(true);
        Rcanvas.SetActive(true);
        AgentCanvas.SetActive(false);
        AgentCamera.SetActive(false);
        Cf2Canvas.SetActive(false);
        Joystick1.GetComponent<Image>().enabled = false;
        Joystick2.GetComponent<Image>().enabled = false;
        SittingButton.SetActive(false);
        CarLeaveButton.SetActive(true);
        // This car's body is made non-kinematic so physics can move it again after a parking stop
        // or an exit froze it.
        GetComponent<Rigidbody>().isKinematic = false;
    }
    public void OnCarLeaveButton()
    {
        // Turns off the controller on every PlayerCar.
        for (int i = 0; i < PlayerCars.Length; i++)
        {
            PlayerCars[i].GetComponent<RCC_CarControllerV3>().enabled = false;
        }
        if(Appcontroller.SelectedLevel == 2)
        {
            AgentMelee.SetActive(true);
            // The agent reappears at the door of the car it left, found by the same CarIdToAssign
            // index.
            AgentMelee.transform.position = CarDoors[Appcontroller.CarIdToAssign].transform.position;

        }
        else
        {
            Agent.SetActive(true);
            Agent.transform.position = CarDoors[Appcontroller.CarIdToAssign].transform.position;

        }
        RCam.SetActive(false);
        Rcanvas.SetActive(false);
        AgentCanvas.SetActive(true);
        AgentCamera.SetActive(true);
        Cf2Canvas.SetActive(true);
        Joystick1.GetComponent<Image>().enabled = true;
        Joystick2.GetComponent<Image>().enabled = true;
        SittingButton.SetActive(false);
        CarLeaveButton.SetActive(false);
        // Making the left car kinematic keeps physics from moving it until a later sit on that car
        // clears the flag.
        PlayerCars[Appcontroller.CarIdToAssign].GetComponent<Rigidbody>().isKinematic = true;
    }

}
