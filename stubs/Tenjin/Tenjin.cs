// Stand-in for the Tenjin attribution SDK (global BaseTenjin, AndroidTenjin, and DebugTenjin, the one the game builds off Android and iOS): components that keep what Init received.
using UnityEngine;

public abstract class BaseTenjin : MonoBehaviour
{
    public string ApiKey { get; private set; }
    public string SharedSecret { get; private set; }

    public void Init(string apiKey) { ApiKey = apiKey; }

    public void Init(string apiKey, string sharedSecret)
    {
        ApiKey = apiKey;
        SharedSecret = sharedSecret;
    }
}

public class AndroidTenjin : BaseTenjin
{
}

public class DebugTenjin : BaseTenjin
{
}
