/*
 * Gives a boss an on-screen health bar. Start creates the icon under the UI manager's boss icon
 * parent, makes it follow targetObject and sets the slider maximum to the boss's max health.
 * Update copies the current health into that slider each frame.
 */
using UnityEngine;

public class BossIcon : MonoBehaviour
{
    public Transform targetObject;
    public GameObject icon;
    public GameObject ui_interact;
    private Transform ui_interactParent;

    // Start is called before the first frame update
    void Start()
    {
        ui_interactParent = GameObject.Find("UIManager").GetComponent<UIManager>().bossIconParent;
        ui_interact = Instantiate(icon);
        ui_interact.transform.SetParent(ui_interactParent);
        ui_interact.GetComponent<ButtonFollowObject>().targetObject = targetObject;
        ui_interact.transform.Find("Icon/Slider").GetComponent<UnityEngine.UI.Slider>().maxValue = GetComponent<EnemyHealth>().maxHealth;
    }

    // Update is called once per frame
    void Update()
    {
        ui_interact.transform.Find("Icon/Slider").GetComponent<UnityEngine.UI.Slider>().value = GetComponent<EnemyHealth>().health;
    }
}
