using System;
using UnityEngine;

/// <summary>
/// One race of the race list or of the server's online setup.
/// </summary>
[Serializable]
public class RaceSetup
{
    public string Title;
    public Sprite ButtonPic;
    public int Challenge_ID;
    public string SceneName;
    public ComplicacySetup[] Complicacy;
    public string OnlineBonus;
    public bool OnLine;
    public int Laps;
}

[Serializable]
public class ComplicacySetup
{
    public string SceneName;
}
