// Stand-in for the Tenjin attribution SDK (global BaseTenjin, AndroidTenjin): components that keep what Init received.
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
