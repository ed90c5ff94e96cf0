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
        // Winner holds the PlayerController.Player index, so 0 shows oma and 1 shows opa; the
        // default 2 shows neither.
        winner = PlayerPrefs.GetInt("Winner", 2);
        if (winner == 0)
        {
            oma.SetActive(true);
        }else if (winner == 1){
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
