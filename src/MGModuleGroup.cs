/*
 * Shows or hides the hit box of every module in the modules array, in one call each way.
 */
using UnityEngine;

public class MGModuleGroup : MonoBehaviour
{
    public MGBaseModule[] modules;

    public void HideAllHitBoxes()
    {
        foreach (MGBaseModule module in modules)
        {
            module.ShowHitBox(false);
        }
    }

    public void ShowAllHitBoxes()
    {
        foreach (MGBaseModule module in modules)
        {
            module.ShowHitBox(true);
        }
    }
}
