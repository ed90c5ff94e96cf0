using UnityEngine;
using UnityEngine.SceneManagement;

public class EndController : MonoBehaviour
{
    int winner;

    [SerializeField]
    GameObject opa;
    [SerializeField]
    GameObject oma;

    // Start is called before the first frame update
    void Start()
    {
        oma.SetActive(false);
        opa.SetActive(false);
        // Winner holds the PlayerController.Player index; the default 2 shows neither.
        winner = PlayerPrefs.GetInt("Winner", 2);
        if (winner == (int)PlayerController.Player.OMA)
        {
            oma.SetActive(true);
        }else if (winner == (int)PlayerController.Player.OPA){
            opa.SetActive(true);
        }
    }
    public void QuitToMenu()
    {
        SceneManager.LoadScene("Menu");
    }
    public void Quit()
    {
        Application.Quit();
    }
}
