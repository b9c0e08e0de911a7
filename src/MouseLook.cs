using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour {

    //MouseX is rotate on X, MouseY is rotate on Y
    public enum RotationAxes {MouseXAndY = 0, MouseX = 1, MouseY = 2}
    //Axes to rotate on
    public RotationAxes axes = RotationAxes.MouseXAndY;
    //float to keep track of rotationY
    private float rotationY = 0f;
    //Sensitivity
    public float sensitivityX = 15F;
    public float sensitivityY = 15F;
    //Limits
    public float minimumX = -360f;
    public float maximumX = 360f;
    public float minimumY = -60f;
    public float maximumY = 60f;

    //Update everyframe
    void Update ()
    {
        //if on Xandy axes, do XY motion on the trasform
        if (axes == RotationAxes.MouseXAndY)
        {
           //Get x rotation
           float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
            //Set y rotation
           rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
           //clamp
           rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
           //set euler angle
           transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
        }
        //if one other axes, just go by that
        else if (axes == RotationAxes.MouseX)
        {
            //apply x rotational pose to the body
            transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
        }
        else
        {
            //the rest of this is the same as XandY
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
            
            transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
        }
    }

    /// <summary>
    /// Freezing rotation stops physics from turning the body against the angles set here.
    /// </summary>
    void Start ()
    {
       // Make the rigid body not change rotation
       if (GetComponent<Rigidbody>())
          GetComponent<Rigidbody>().freezeRotation = true;
    }

}
