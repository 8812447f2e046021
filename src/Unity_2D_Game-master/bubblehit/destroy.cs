using UnityEngine;

/// <summary>
/// Removes its own GameObject one second after Start.
/// </summary>
public class destroy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Invoke("Autodes", 1f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Autodes()
    {
        Destroy(gameObject);
    }

}
