/*
 * Area trigger that can slow the player and damage them over time while they stand inside.
 * Entering shows an optional overlay named by ui_AOE and lowers airMaxSpeed. Leaving hides the
 * overlay and restores airMaxSpeed from the player's current stats. Damage ticks in OnTriggerStay
 * are paced by currentDamageTick, which Update counts down.
 */
using UnityEngine;

public class CansAoe : MonoBehaviour
{
    public Animator anim;

    [Header("SlowDown")]
    public bool slowDown;
    public float slowDownSpeed;
    
    [Header("TickDamage")]
    public bool tickDamage;
    public int damagePerTick;
    public float tickInterval;
    /// <summary>
    /// One timer is shared by every collider in the zone, and because it starts at 0 the first tick
    /// lands at once.
    /// </summary>
    private float currentDamageTick;


    public string ui_AOE;
    private GameObject player;

    void Update(){
        if(currentDamageTick > 0){
            currentDamageTick -= Time.deltaTime;
        }
    }

    void OnTriggerEnter(Collider other){
        if(other.gameObject.GetComponent<PlayerMovement>() && other.gameObject.GetComponent<PlayerHealth>()){
            // An empty ui_AOE skips the overlay lookup.
            if(ui_AOE != ""){
                GameObject.Find("Canvas/AOE UI/" + ui_AOE).SetActive(true);
            }
            if(
                slowDown &&
                other.gameObject.GetComponent<PlayerMovement>().airMaxSpeed != slowDownSpeed
            ){
                player = other.gameObject;
                other.gameObject.GetComponent<PlayerMovement>().airMaxSpeed = slowDownSpeed;
            }
        }
    }

    void OnTriggerStay(Collider other){
        if(other.gameObject.GetComponent<PlayerHealth>() && tickDamage && currentDamageTick <= 0){
            other.gameObject.GetComponent<PlayerHealth>().TakeDamage(damagePerTick);
            // Adding rather than resetting carries the overshoot. With interval 1, a tick at -0.02
            // sets the next wait to 0.98.
            currentDamageTick += tickInterval;
        }
    }
    
    void OnTriggerExit(Collider other){
        if(other.gameObject.GetComponent<PlayerHealth>()){
            if(ui_AOE != ""){
                GameObject.Find("Canvas/AOE UI/" + ui_AOE).SetActive(false);
            }
            if(
            slowDown &&
            other.gameObject.GetComponent<PlayerMovement>().airMaxSpeed != FindObjectOfType<PlayerStatsManager>().currentStats.maxSpeed
            ){
                player = other.gameObject;
                other.gameObject.GetComponent<PlayerMovement>().airMaxSpeed = FindObjectOfType<PlayerStatsManager>().currentStats.maxSpeed;
            }
        }
    }
}
