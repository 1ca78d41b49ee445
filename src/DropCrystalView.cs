using System.Collections;
using UnityEngine;

/// <summary>
/// The "+1 crystal" view that shows for a moment when a boss drops a crystal.
/// </summary>
public class DropCrystalView : Singleton<DropCrystalView>
{
    public GameObject view;
    public float showTime = 1.5f;

    public void Show()
    {
        if (view == null)
        {
            return;
        }
        StopAllCoroutines();
        view.SetActive(true);
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Hide());
        }
    }

    private IEnumerator Hide()
    {
        yield return new WaitForSeconds(showTime);
        view.SetActive(false);
    }
}
