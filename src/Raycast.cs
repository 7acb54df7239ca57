using UnityEngine;

public class Raycast : MonoBehaviour
{
    // Fwd (raycast), hit
    Vector3 fwd;
    RaycastHit hit;
    [HideInInspector] public bool playerInView;

    // Init
    void Start ()
    {
 
    }
    
    // Update is called once per frame
    void Update ()
    {
        DrawRay();  
    }
    
    // Create raycast which returns true when it sees the player
    void DrawRay ()
    {
        fwd = transform.forward;
        Debug.DrawRay(transform.position, fwd, Color.black);
        // When the ray hits nothing within 1000 units playerInView keeps its last value.
        if (Physics.Raycast(transform.position, fwd, out hit, 1000f))
        {
            // A hit on the terrain also counts as seeing the player.
            if (hit.collider.name == "Player" || hit.collider.name == "Terrain")
            {
                playerInView = true;
            } else {
                playerInView = false;
            }
        }
    }
}
