using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stand-in for the analytics service: each event is kept in SentEvents and logged.
/// </summary>
public static class UnityAnalyticsManager
{
    /// <summary>
    /// Events in the order they were sent, written "EventName : value".
    /// </summary>
    public static List<string> SentEvents = new List<string>();

    //---------------------------
    /// <summary>
    /// A purchase: the floor type bought, or "SpeedUp_Work".
    /// </summary>
    public static void UserBuyDataEvent(string _item)
    {
        SendEvent("UserBuyData", _item);
    }
    //---------------------------
    /// <summary>
    /// A building level-up, written "{BuildingType}_LEVEL_{n}".
    /// </summary>
    public static void UserLevelUpBuildingDataEvent(string _building)
    {
        SendEvent("UserLevelUpBuildingData", _building);
    }
    //---------------------------
    static void SendEvent(string _eventName, string _value)
    {
        string record = string.Format("{0} : {1}", _eventName, _value);
        SentEvents.Add(record);
        Debug.Log(string.Format("Analytics {0}", record));
    }
}
