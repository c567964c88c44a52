/*
 * Plain data record of one client operation event plus client and device details, sent whole to
 * Client.Client.commitBaseData.
 */
using UnityEngine;

public class BaseData
{
    public string timestamp;
    public int optype;
    public int opstatus;
    public float optime;
    public long uuid;

    public bool isbind;
    public float playtime;
    public string clientversion;
    public string mid;
    public string mtype;
    public string screen;
    public string os;
    public string network;
    public string ip;
}
