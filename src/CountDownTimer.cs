/*
 * Shows a child radial Image that empties over a given time in steps, then hides it.
 * StartCountdown needs Start to have found the Image first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CountDownTimer : MonoBehaviour
{
    private Image circle;

    public int steps = 10;

    public void Start()
    {
        circle = GetComponentInChildren<Image>();
    }

    public void StartCountdown (float respwanTime) {
        circle.enabled = true;
        StartCoroutine("Countdown", respwanTime);
    }

    private IEnumerator Countdown(float respwanTime)
    {
        for (float i = 0f; i < respwanTime; )
        {
            circle.fillAmount = (1f - i / respwanTime);
            yield return new WaitForSeconds(respwanTime / steps);
            // With steps 10 and 5 s, the fill drops by 0.1 every 0.5 s.
            i += respwanTime / steps;
        }
        circle.enabled = false;
    }
}
