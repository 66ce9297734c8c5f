/*
 * Shows or hides a debug panel according to Options.playerStats and, while it is shown, writes the
 * player's rigidbody speed to two decimals in its Text child.
 */
using UnityEngine;
using TMPro;


public class PlayerStatsUI : MonoBehaviour
{
    public GameObject ui;
    public GameManager gameMan;
    public Rigidbody player;

    void Start()
    {
        gameMan = FindObjectOfType<GameManager>();
        player = gameMan.player.GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (Options.playerStats)
        {
            ui.SetActive(true);
            // magnitude is never negative, so Abs leaves it unchanged. For example, 7.456 is
            // displayed as "Velocity: 7.46".
            float velo = Mathf.Abs(player.velocity.magnitude);
            ui.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = "Velocity: " + velo.ToString("F2");
        }
        else
            ui.SetActive(false);
    }
}
