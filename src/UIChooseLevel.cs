using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The campaign map: the level buttons (LevelItem) put the selection effect on the level to play,
/// and the weekly quest panel shows its time left.
/// </summary>
public class UIChooseLevel : MonoBehaviour
{
    public static UIChooseLevel instance;

    public Transform fxSelectLV;
    public Vector3 posFxSelect;
    public GameObject questObject;
    public Text txtTimeQuest;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
