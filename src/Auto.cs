using UnityEngine;

public class Auto : MonoBehaviour
{
    /// <summary>
    /// Offset is relative to the parent.
    /// </summary>
    Vector3 position = new Vector3(0, 0, -2f);
    
    void Awake()
    {
        
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Reapplied every frame, overwriting any other change to local position.
        transform.localPosition = position;
    }
}
