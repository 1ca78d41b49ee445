using UnityEngine;

/// <summary>
/// Opens the clan from a screen other than home: it starts the clan through the server requests,
/// as the home screen's clan button does.
/// </summary>
public class RaldaRia : MonoBehaviour
{
    public void InitClan()
    {
        DungRequestBehaviour.Instance.InitClan();
    }
}
