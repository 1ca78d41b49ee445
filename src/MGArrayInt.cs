using System;

/// <summary>
/// An int array that the inspector can hold inside another array (one entry per boss phase).
/// </summary>
[Serializable]
public class MGArrayInt
{
    public int[] array = new int[0];
}
