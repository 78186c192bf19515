using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tells start-up listeners when the game is ready and passes new resource totals to resource
/// listeners. The game counts as ready from this object's Start, which runs after every Awake of
/// the scene, so listeners may subscribe from their own Awake or Start.
/// </summary>
public class GameStartUpManager : MonoBehaviour
{
    private static GameStartUpManager instance;

    /// <summary>
    /// Called with a resource type and its new total whenever a total changes.
    /// </summary>
    public event Action<ResourceType, double> resourceListeners;

    [Header("State")]
    public bool isReady = false;

    List<IReadyListener> readyListeners = new List<IReadyListener>();

    public static GameStartUpManager GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        isReady = true;

        // Listeners that subscribe while they are being told are told at once by
        // SubscribeStartGame, so a copy of the list is walked.
        List<IReadyListener> waiting = new List<IReadyListener>(readyListeners);
        readyListeners.Clear();
        for (int i = 0; i < waiting.Count; i++)
        {
            waiting[i].OnReady();
        }
    }
    //---------------------------
    /// <summary>
    /// Registers a listener for the start of the game; once the game is ready it is told at once.
    /// </summary>
    public void SubscribeStartGame(IReadyListener _listener)
    {
        if (isReady)
        {
            _listener.OnReady();
        }
        else if (!readyListeners.Contains(_listener))
        {
            readyListeners.Add(_listener);
        }
    }

    /// <summary>
    /// Passes a resource's new total to every resource listener.
    /// </summary>
    public void UpdateResourceListeners(ResourceType _type, double _value)
    {
        if (resourceListeners != null)
        {
            resourceListeners(_type, _value);
        }
    }
}
