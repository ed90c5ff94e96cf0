using UnityEngine;

/// <summary>
/// Moves a background layer along x in proportion to the camera: scrollSpeed 0.5 with the camera at
/// 10 puts the layer at 5.
/// </summary>
public class paralax : MonoBehaviour
{

    public Camera mainCamera;
    public float scrollSpeed;
    public float camPosition;
    public float layerPosition;
    public GameObject Layer;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        camPosition = mainCamera.transform.position.x;
        layerPosition = camPosition * scrollSpeed;
        // Y and z are reset to zero every frame.
        Layer.transform.position = new Vector3(layerPosition, 0, 0);
    }
}
