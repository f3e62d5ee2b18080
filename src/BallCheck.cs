/*
 * Aims and shoots a striker ball. Dragging with the mouse turns this object about the up axis by
 * the vertical mouse movement and copies its rotation to Striker. Releasing the mouse hides this
 * marker and pushes the Striker's rigidbody along the facing direction with thrust. Further shots
 * are blocked until BoolTrue runs three seconds later, although dragging still turns the aim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallCheck : MonoBehaviour {

	Vector3 screenPoint;
	Vector3 offset;
    public GameObject Striker;
    public float thrust;
    public bool IsDragable = true;
    float rotSpeed = 20;
    float y;
    void Start()
    {

    }

    public void OnMouseDrag()
    {
        float x = Input.GetAxis("Mouse Y") * rotSpeed * Mathf.Deg2Rad;
        transform.RotateAround(Vector3.up, -x);
        Striker.transform.localRotation = transform.rotation;
    }
    public void OnMouseUp()
    {
        if (!IsDragable)
        {
            return;
        }
        GetComponent<MeshRenderer>().enabled = false;
        StartCoroutine(BoolTrue());
        IsDragable = false;
        Striker.GetComponent<Rigidbody>().AddForce(transform.forward * thrust);
        if (Striker.transform.rotation.y < 0)
        {
            if (Striker.transform.rotation.y >= -180)
            {
                Debug.Log("Idhr");
            }
        }
    }
    /// <summary>
    /// Shows the marker again 3 units above the striker's current position, so the next aim starts
    /// from where the ball is now.
    /// </summary>
    IEnumerator BoolTrue()
    {
        yield return new WaitForSeconds(3);
        IsDragable = true;
        GetComponent<MeshRenderer>().enabled = true;
        transform.position = Striker.transform.position + new Vector3(0, 3, 0);
    }
}
