using UnityEngine;

public class tracer : MonoBehaviour
{
    public GameObject target;
    public Vector3 offset=new Vector3(0,-0.15f,0);
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Follows the target every frame with a fixed offset; target must be assigned.
        transform.position=target.transform.position+offset;
    }
}
