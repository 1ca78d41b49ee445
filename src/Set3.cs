using System;

/// <summary>
/// The third part of a gift-code award: one id.
/// </summary>
[Serializable]
public class Set3
{
    public int Data;
}
