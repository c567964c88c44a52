using System;
using System.Net.Http;
using Client;
using UnityEngine;
using Newtonsoft.Json;

public class InitialController : MonoBehaviour
{
    public static bool initialized;

    public static double startTime;

    public static DateTime suBegin;
    
    
    // Start is called before the first frame update
    void Start()
    {
        startTime = Time.time;
        Client.Client.Initial();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// This runs before the first scene loads, so suBegin holds the wall-clock time earlier than
    /// startTime, which is in Time.time seconds.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType
        .BeforeSceneLoad)]
    static void OnBeforeSceneLoadRuntimeMethod () {
        suBegin = DateTime.Now;
    }
}
