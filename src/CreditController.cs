/*
 * Returns to the Menu scene on Escape or when Back is called, for example from a button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditController : MonoBehaviour
{

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Menu");
        }
    }
    public void Back()
    {
        SceneManager.LoadScene("Menu");
    }
}
