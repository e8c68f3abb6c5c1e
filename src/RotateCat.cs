/*
 * Rotates this object in world space as the first touch is dragged.
 */
using UnityEngine;

public class RotateCat : MonoBehaviour
{
    public float speedRotate = 0.5f;
    private Touch touch;
    private Vector2 touchPosition;
    private Quaternion touchRotation;

    void Start()
    {
        
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                // A vertical drag tilts the object about X and a horizontal drag turns it about Y;
                // a drag of 10 pixels right at speed 0.5 gives -5 degrees about Y.
                touchRotation = Quaternion.Euler(touch.deltaPosition.y * speedRotate, -touch.deltaPosition.x * speedRotate, 0f);
                transform.rotation = touchRotation * transform.rotation;
            }
        }
        
    }
}
