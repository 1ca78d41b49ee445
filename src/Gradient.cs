using UnityEngine;

/// <summary>
/// A two-colour gradient effect on a UI label (the upgrade screen's tab titles); the tabs turn it
/// off on the selected tab and on on the other.
/// </summary>
public class Gradient : MonoBehaviour
{
}
