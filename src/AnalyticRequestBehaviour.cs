/*
 * Components that send each analytics request. Send stores the optional callback, builds a new
 * request from its arguments and passes it to PostRequest of ARRequestBehaviour. The caller learns
 * the outcome only through that callback: 0 when a response arrives with status 0, and -1 for a
 * null response, any other status, or an error reaching OnError. Each component keeps a single
 * callback field, so calling Send again before a reply arrives replaces the callback that will be
 * told.
 */
using UnityEngine;

public class FirstOpenBehaviour : ARRequestBehaviour<FirstOpenRequest, FirstOpenResponse>
{
    /// <summary>
    /// Set by each Send and read by OnError and Process; when it is null, the outcome is simply
    /// dropped.
    /// </summary>
    private System.Action<int> callback;

    public void Send(string id, string os, string country, string campaign = null, System.Action<int> callback = null)
    {
        // The callback is stored before posting, so it is already in place when a reply or error
        // comes back.
        this.callback = callback;

        FirstOpenRequest request = new FirstOpenRequest();
        request.id = id;
        request.os = os;
        request.country = country;
        // campaign may be null when the caller leaves it out.
        request.campaign = campaign;

        PostRequest(request, 10, 1);
    }

    public override void OnError(string error)
    {
        // The base handler runs first, then the caller is told -1.
        base.OnError(error);

        if (callback != null)
        {
            callback(-1);
        }
    }

    public override void Process(FirstOpenResponse data)
    {
        // Only status 0 counts as success; a null response is treated like any failing status.
        if (data != null && data.status == 0)
        {
            if (callback != null)
            {
                callback(0);
            }
        }
        else
        {
            if (callback != null)
            {
                callback(-1);
            }
        }
    }
}

/// <summary>
/// Session-start sender, with the same arguments, flow and outcome codes as FirstOpenBehaviour.
/// </summary>
public class SessionStartBehaviour : ARRequestBehaviour<SessionStartRequest, SessionStartResponse>
{
    private System.Action<int> callback;

    public void Send(string id, string os, string country, string campaign = null, System.Action<int> callback = null)
    {
        this.callback = callback;

        SessionStartRequest request = new SessionStartRequest();
        request.id = id;
        request.os = os;
        request.country = country;
        request.campaign = campaign;

        PostRequest(request, 10, 1);
    }

    public override void OnError(string error)
    {
        base.OnError(error);

        if (callback != null)
        {
            callback(-1);
        }
    }

    public override void Process(SessionStartResponse data)
    {
        if (data != null && data.status == 0)
        {
            if (callback != null)
            {
                callback(0);
            }
        }
        else
        {
            if (callback != null)
            {
                callback(-1);
            }
        }
    }
}

/// <summary>
/// Activity sender. Every argument up to amount must be given; currency and callback are optional.
/// </summary>
public class UserActivityBehaviour : ARRequestBehaviour<UserActivityRequest, UserActivityResponse>
{
    private System.Action<int> callback;

    public void Send(string id, string os, string country, string campaign, string network, int custom, ActivityType actType, float amount, string currency = null, System.Action<int> callback = null)
    {
        this.callback = callback;

        UserActivityRequest request = new UserActivityRequest();
        request.id = id;
        request.os = os;
        request.country = country;
        request.campaign = campaign;
        request.network = network;
        request.custom = custom;
        request.actType = actType;
        request.amount = amount;
        request.currency = currency;

        // All activity fields are copied into a new request for each call, so requests sent
        // earlier are not affected.
        PostRequest(request, 10, 1);
    }

    public override void OnError(string error)
    {
        base.OnError(error);

        if (callback != null)
        {
            callback(-1);
        }
    }

    public override void Process(UserActivityResponse data)
    {
        if (data != null && data.status == 0)
        {
            if (callback != null)
            {
                callback(0);
            }
        }
        else
        {
            if (callback != null)
            {
                callback(-1);
            }
        }
    }
}

/// <summary>
/// Engagement sender. engageId is copied into the request, and the outcome rules are those of the
/// other senders.
/// </summary>
public class UserEngagementBehaviour : ARRequestBehaviour<UserEngagementRequest, UserEngagementResponse>
{
    private System.Action<int> callback;

    public void Send(string id, string os, string country, string campaign, int engageId, System.Action<int> callback = null)
    {
        this.callback = callback;

        UserEngagementRequest request = new UserEngagementRequest();
        request.id = id;
        request.os = os;
        request.country = country;
        request.campaign = campaign;
        request.engageId = engageId;

        PostRequest(request, 10, 1);
    }


    /// <summary>
    /// Any transport error reported by the base component becomes -1 for the caller.
    /// </summary>
    public override void OnError(string error)
    {
        base.OnError(error);

        if (callback != null)
        {
            callback(-1);
        }
    }

    public override void Process(UserEngagementResponse data)
    {
        if (data != null && data.status == 0)
        {
            if (callback != null)
            {
                callback(0);
            }
        }
        else
        {
            if (callback != null)
            {
                callback(-1);
            }
        }
    }
}

/// <summary>
/// Retention sender, with the same flow as FirstOpenBehaviour.
/// </summary>
public class UserRetentionBehaviour : ARRequestBehaviour<UserRetentionRequest, UserRetentionResponse>
{
    private System.Action<int> callback;

    public void Send(string id, string os, string country, string campaign = null, System.Action<int> callback = null)
    {
        this.callback = callback;

        UserRetentionRequest request = new UserRetentionRequest();
        request.id = id;
        request.os = os;
        request.country = country;
        request.campaign = campaign;

        PostRequest(request, 10, 1);
    }

    public override void OnError(string error)
    {
        base.OnError(error);

        if (callback != null)
        {
            callback(-1);
        }
    }

    /// <summary>
    /// Same mapping as the other senders: status 0 gives 0, anything else or null gives -1.
    /// </summary>
    public override void Process(UserRetentionResponse data)
    {
        if (data != null && data.status == 0)
        {
            if (callback != null)
            {
                callback(0);
            }
        }
        else
        {
            if (callback != null)
            {
                callback(-1);
            }
        }
    }
}
