/*
 * Makes the camera follow the object tagged Player. Update looks that object up whenever no target
 * is set and changes the camera's height with the mouse wheel. FixedUpdate eases the camera toward
 * the target plus offset and turns it to face the target.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public float panSpeed = 20f;
    public float panBorderThickness = 10f;
    public float scrollSpeed = 2f;
    public float smoothSpeed = 0.125f;
    public Vector2 panLimit;
    public Transform target;
    public Vector3 offset;
    void FixedUpdate()
    {
        if(target == null)
        {
            return;
        }
        Vector3 desiredPosition = (target.position + offset);
        // Covers a smoothSpeed fraction of the remaining distance each physics step, so with 0.125
        // the gap shrinks by an eighth per step.
        transform.position = Vector3.Slerp(transform.position, desiredPosition, smoothSpeed);

        transform.LookAt(target);
    }
    private void Update()
    {
        if(target == null)
        {
            target = GameObject.FindGameObjectWithTag("Player").transform;
        }
        Vector3 pos = transform.position;

        float scroll = Input.GetAxis("Mouse ScrollWheel");
        pos.y += scroll * scrollSpeed * Time.deltaTime;
        transform.position = pos;
    }
}
