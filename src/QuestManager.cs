using UnityEngine;

/// <summary>
/// Holds no logic; both lifecycle methods are empty.
/// </summary>
public class QuestManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
