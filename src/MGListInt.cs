using System;
using System.Collections.Generic;

/// <summary>
/// An int list that the inspector can hold inside another list (one entry per boss phase).
/// </summary>
[Serializable]
public class MGListInt
{
    public List<int> array = new List<int>();
}
