using UnityEngine;

public class RotateAroundCat : MonoBehaviour
{
    public GameObject target;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       // Orbits the target around world up at 20 degrees per second, independent of frame rate.
       transform.RotateAround(target.transform.position, Vector3.up, 20 * Time.deltaTime); 
    }
}
