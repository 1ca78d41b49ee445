using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Firebase;
using Firebase.Database;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The game's Firebase: success once its dependencies are available, and the top 30 players read
/// from the realtime database's leaderboard for the leaderboard scene when GEttop30 is set.
/// </summary>
public class FirebaseManager : TSingleton<FirebaseManager>
{
    public const string NODE_LEADERBOARD = "Leaderboard";
    public const int TOP_SIZE = 30;

    /// <summary>When set, the home screen reads the top players before it opens the leaderboard.</summary>
    public static bool GEttop30;

    /// <summary>The top players by stars, read by Gettop30scorebylive.</summary>
    public static List<User> top30 = new List<User>();

    public bool success;

    void Awake()
    {
        success = FirebaseApp.CheckDependencies() == DependencyStatus.Available;
    }

    /// <summary>
    /// Reads the leaderboard and keeps its 30 players with the most stars; the callback answers
    /// false when Firebase is not ready or the read fails.
    /// </summary>
    public void Gettop30scorebylive(Action<bool> callback)
    {
        if (!success)
        {
            callback(false);
            return;
        }
        StartCoroutine(ReadTop30(callback));
    }

    IEnumerator ReadTop30(Action<bool> callback)
    {
        Task<DataSnapshot> task = FirebaseDatabase.DefaultInstance.RootReference.Child(NODE_LEADERBOARD).GetValueAsync();
        yield return new WaitUntil(() => task.IsCompleted);
        if (task.IsFaulted)
        {
            callback(false);
            yield break;
        }
        IEnumerable entries = null;
        if (task.Result.Value is Dictionary<string, object> dict)
        {
            entries = dict.Values;
        }
        else if (task.Result.Value is List<object> list)
        {
            entries = list;
        }
        List<User> users = new List<User>();
        if (entries != null)
        {
            foreach (object entry in entries)
            {
                if (entry != null)
                {
                    users.Add(JsonConvert.DeserializeObject<User>(JsonConvert.SerializeObject(entry)));
                }
            }
        }
        top30 = users.OrderByDescending(u => u.d).Take(TOP_SIZE).ToList();
        callback(true);
    }
}
