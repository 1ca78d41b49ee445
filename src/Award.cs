using System;

/// <summary>
/// A gift-code award as the server sends it: three JSON parts (Set1 the rewards, Set2 and Set3 an
/// id each) and the title shown with it.
/// </summary>
[Serializable]
public class Award
{
    public string Set1;
    public string Set2;
    public string Set3;
    public string Tit;
}
