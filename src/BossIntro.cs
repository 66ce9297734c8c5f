using UnityEngine;

public class BossIntro : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void EndIntro(string boss){
        GameObject.Find("UIManager").GetComponent<UIManager>().StopBossTransition();
        GameObject.Find("GameManager").GetComponent<WaveManager>().SpawnBosses(boss);
    }
}
