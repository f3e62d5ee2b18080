using UnityEngine;

/// <summary>
/// Orbits a fixed point at 40 degrees per second while Rotate is true; pressing on the object halts
/// it and releasing resumes.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    public GameObject target;
    Vector3 point;
    float speedMod = 2.0f;
    public bool Rotate = true;
    // Start is called before the first frame update
    void Start()
    {
        // Point is read once, so the orbit stays around the target's starting position.
        point = target.transform.position;
        transform.LookAt(point);
    }

    // Update is called once per frame
    void Update()
    {
        if (Rotate)
        {
            transform.RotateAround(point, Vector3.up, 20  * Time.deltaTime * speedMod);
        }
    }
    private void OnMouseDown()
    {
        Rotate = false;
    }
    public void OnMouseUp()
    {
        Rotate = true;
    }
    public void OnRotateStop()
    {
        Rotate = false;
    }
}
