using UnityEngine;
using ControlFreak2;


public class SpinAxisController : MonoBehaviour
{
    public float speed = 5f;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    
    // Update is called once per frame
    void Update()
    {
        // Scaled by deltaTime, so speed is degrees per second at any frame rate.
        transform.Rotate(0, -CF2Input.GetAxis("Horizontal") * speed * Time.deltaTime, 0);
    }
}
