using DiscordRPC;
using UnityEngine;

public class DiscordActivitySetter : MonoBehaviour
{
    public string applicationId;
    public string state;
    public string details;

    private DiscordRpcClient client;

    void Awake()
    {
        // Without a running Discord the client just fails to connect and the game goes on.
        client = new DiscordRpcClient(applicationId);
        client.Initialize();
    }

    void Update()
    {
        // The client skips a presence identical to the last one.
        client.SetPresence(new RichPresence { State = state, Details = details });
    }

    void OnDestroy()
    {
        client.Dispose();
    }
}
