/*
 * Base type for ranking entries such as PlayerInfo and TopPlayerInfo. Until a subclass overrides
 * them, CompareTo treats all entries as equal and Parse and ToDictionary return null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserBase : IComparable
{
    public UserBase() { }
    public virtual int CompareTo(object obj)
    {
        return 0;
    }
    public virtual UserBase Parse(Dictionary<string, object> userDict)
    {
        return null;
    }

    public virtual Dictionary<string, object> ToDictionary()
    {
        return null;
    }
}
