/*
 * Asks the server for the top TOP_SIZE players of one boss and keeps the answer in public fields,
 * which the caller reads once its callback gets true.
 */
using System;
using System.Collections.Generic;
using BraroTo.Message.Impl.WorldBoss;

/// <summary>
/// Reads the world boss ranking and keeps it, with the player's rank, for UiLeadeboardEndLess.
/// </summary>
public class ReadTopBossWorld : RequestBehaviour<ReadTopWorldBossRequest, ReadTopWorldBossResponse>
{
    /// <summary>
    /// Fifty entries; ReadTopClan asks for the same size.
    /// </summary>
    public const int TOP_SIZE = 50;

    public List<WorldBossUser> records = new List<WorldBossUser>();
    public string rank;
    private Action<bool> result;

    public void RequestTopBossWorld(string id, int bossId, Action<bool> result)
    {
        this.result = result;
        ReadTopWorldBossRequest request = new ReadTopWorldBossRequest();
        request.id = id;
        request.bossId = bossId;
        request.size = TOP_SIZE;
        PostRequest(request, 5, 1);
    }

    public override void OnError(string error)
    {
        base.OnError(error);
        result.Invoke(false);
    }

    /// <summary>
    /// On failure, records and rank keep the previous answer (an empty list before any success), so
    /// a reader should check the callback before using them.
    /// </summary>
    public override void Process(ReadTopWorldBossResponse data)
    {
        if (data != null && data.status == 0)
        {
            records = data.records ?? new List<WorldBossUser>();
            rank = data.rank;
            result.Invoke(true);
        }
        else
        {
            result.Invoke(false);
        }
    }
}
