/*
 * While enabled, listens to Unity's threaded log callback and sends a CRASH operation through
 * commitBaseData for every exception, error or assert, keeping the last message and stack in
 * public fields.
 */
using UnityEngine;
using UnityEngine.UI;
public class CrashCatch : MonoBehaviour
{
    public string output = "";
    public string stack = "";

    void Start()
    {
    }

    void OnEnable()
    {
        // The threaded callback can fire on any thread.
        Application.logMessageReceivedThreaded += HandleLog;
    }

    void OnDisable()
    {
        Application.logMessageReceivedThreaded -= HandleLog;
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if(type==LogType.Exception || type == LogType.Error || type == LogType.Assert)
        {
            output = logString;
            stack = stackTrace;
            Client.Client.commitBaseData(new BaseData
            {
                optype=(int)Client.Client.OPCODE.CRASH
            });
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
