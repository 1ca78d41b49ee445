using System;
using UnityEngine;

/// <summary>
/// How the live-ops popup shows one offer: its name and the object that pictures it.
/// </summary>
[Serializable]
public class FullLiveOps
{
    public string _name;
    public GameObject _obj;
}
