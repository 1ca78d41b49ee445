using System;

/// <summary>
/// The second part of a gift-code award: one id.
/// </summary>
[Serializable]
public class Set2
{
    public int Data;
}
