using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Billboarding: the object faces the same way as the main camera, not toward it.
        transform.forward = Camera.main.transform.forward;
    }
}
