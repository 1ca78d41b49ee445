/*
 * Base analytics messages: each request carries an ARRequestType set by its constructor, and each
 * response carries an integer status.
 */
using UnityEngine;

public class ARBaseRequest
{
    public ARBaseRequest(ARRequestType type)
    {
        this.type = type;
    }

    public ARRequestType type { get; set; }
}

public class ARBaseResponse
{
    public ARBaseResponse()
    {
    }

    public int status { get; set; }
}
