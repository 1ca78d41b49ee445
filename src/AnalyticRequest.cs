/*
 * Message types for analytics events. Each request names its event through the ARRequestType it
 * passes to the ARBaseRequest constructor, and carries the player id, OS, country and campaign
 * plus fields specific to that event. None of the responses adds anything to the status inherited
 * from ARBaseResponse.
 */
using UnityEngine;

/// <summary>
/// Retention event. The constructor fixes the type, so callers only fill in the fields.
/// </summary>
public class UserRetentionRequest : ARBaseRequest
{
    public UserRetentionRequest() : base(ARRequestType.USER_RETENTION)
    {
    }

    public string id { get; set; }
    public string os { get; set; }
    public string country { get; set; }
    public string campaign { get; set; }
    /// <summary>
    /// The Send methods in AnalyticRequestBehaviour do not set delayMs, so it stays at its default
    /// of 0 there.
    /// </summary>
    public long delayMs { get; set; }
}

public class UserRetentionResponse : ARBaseResponse
{
    public UserRetentionResponse()
    {
    }
}

/// <summary>
/// Activity event. Besides the shared fields it records network, a custom integer, an ActivityType,
/// and an amount with its currency.
/// </summary>
public class UserActivityRequest : ARBaseRequest
{
    public UserActivityRequest() : base(ARRequestType.USER_ACTIVITY)
    {
    }

    public string id { get; set; }
    public string os { get; set; }
    public string country { get; set; }
    public string campaign { get; set; }
    public string network { get; set; }
    public int custom { get; set; }
    public long delayMs { get; set; }

    public ActivityType actType { get; set; }
    public float amount { get; set; }
    public string currency { get; set; }
}

public class UserActivityResponse : ARBaseResponse
{
    public UserActivityResponse()
    {
    }
}

/// <summary>
/// First-open event, with the same fields as the retention and session-start requests.
/// </summary>
public class FirstOpenRequest : ARBaseRequest
{
    public FirstOpenRequest() : base(ARRequestType.FIRST_OPEN)
    {
    }

    public string id { get; set; }
    public string os { get; set; }
    public string country { get; set; }
    public string campaign { get; set; }
    public long delayMs { get; set; }
}

public class FirstOpenResponse : ARBaseResponse
{
    public FirstOpenResponse()
    {
    }
}

public class SessionStartRequest : ARBaseRequest
{
    public SessionStartRequest() : base(ARRequestType.SESSION_START)
    {
    }

    public string id { get; set; }
    public string os { get; set; }
    public string country { get; set; }
    public string campaign { get; set; }
    public long delayMs { get; set; }
}

public class SessionStartResponse : ARBaseResponse
{
    public SessionStartResponse()
    {
    }
}

/// <summary>
/// Engagement event, which adds the integer engageId to the shared fields.
/// </summary>
public class UserEngagementRequest : ARBaseRequest
{
    public UserEngagementRequest() : base(ARRequestType.USER_ENGAGEMENT)
    {
    }

    public string id { get; set; }
    public string os { get; set; }
    public string country { get; set; }
    public string campaign { get; set; }
    public int engageId { get; set; }
    public long delayMs { get; set; }
}

public class UserEngagementResponse : ARBaseResponse
{
    public UserEngagementResponse()
    {
    }
}
