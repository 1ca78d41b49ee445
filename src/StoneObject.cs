/*
 * Serializable data record whose public properties hold a stone's position, spawn delay, type, hit
 * points, drop chance, points and speed.
 */
using System;
using Newtonsoft.Json;

[Serializable]
public class StoneObject
{
    public StoneObject()
    {
    }

    public float x { get; set; }

    public float y { get; set; }

    public float delayTime { get; set; }

    public int type { get; set; }

    public float hp { get; set; }

    public bool isDrop { get; set; }

    public int percentDrop { get; set; }

    public int point { get; set; }

    public float speed { get; set; }

    void ToJson()
    {
    }
}
