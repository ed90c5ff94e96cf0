using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Drives the progress bar fill each frame from GameController.progress.
/// </summary>
public class ProgressIndicator : MonoBehaviour
{
    public GameController gameController;

    public Image pondBar;
    public Image bingoBar;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        List<float> result = gameController.progress();
        // Only the first entry is used; bingoBar is not updated here.
        pondBar.fillAmount = result[0];
    }
}
