/*
 * Holds one daily quest row read from JSON: id, name, reward, require, go.
 */
using UnityEngine;


public class DailyQuest
{
    public DailyQuest()
    {

    }
    public int id { get; set; }
    public string name { get; set; }
    public int reward { get; set; }
    public int require { get; set; }
    public int go { get; set; }

}
