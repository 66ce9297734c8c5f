/*
 * Switching the alert off and then on restarts whatever it does when enabled, and the matching
 * sound object is retriggered the same way.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Alert : MonoBehaviour
{
    public GameObject alert;
    
    public TextMeshProUGUI title;

    public GameObject goodSFX;
    public GameObject badSFX;
    public void ShowAlert(string p_alert)
    {
        alert.SetActive(false);
        alert.SetActive(true);
        // Bad alerts are wrapped in exclamation marks; good ones are shown as given.
        title.text = "! " + p_alert + " !";
        title.color = new Color(1f, 0.49f, 0.44f, 1f);
        goodSFX.SetActive(false);
        badSFX.SetActive(false);
        // The other sound object is switched off first, so only one plays.
        badSFX.SetActive(true);

    }
    
    public void ShowGoodAlert(string p_alert)
    {
        alert.SetActive(false);
        alert.SetActive(true);
        title.text = p_alert;
        title.color = new Color(0.45f, 0.81f, 1f, 1f);
        badSFX.SetActive(false);
        goodSFX.SetActive(false);
        goodSFX.SetActive(true);
    }
}
