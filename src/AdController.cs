using UnityEngine;
using UnityEngine.Advertisements;


public class AdController : MonoBehaviour
{
    [SerializeField] string androidGameId = "YOUR_ANDROID_GAME_ID";
    [SerializeField] string iosGameId = "YOUR_IOS_GAME_ID";
    bool testMode = false;
    void Start()
    {
        string gameId = default;
#if UNITY_ANDROID
gameId = androidGameId;
#elif UNITY_IOS
            gameId = iosGameId;
#endif

        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId, testMode);
        }
    }
}
