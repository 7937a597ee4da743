using System;
using Hive;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The first scene's game object: kept across scenes, it starts the Hive host.
/// </summary>
public class Game : Singleton<Game>
{
    /// <summary>
    /// The camera that draws the dialogs.
    /// </summary>
    public Camera DialogCamera;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        HiveFoundation.CreateHost().Start();
    }
}

[Serializable]
public class UnityFloatEvent : UnityEvent<float>
{
}
