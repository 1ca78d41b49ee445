using UnityEngine;

/// <summary>
/// The canvas of the in-play HUD (prefab MG/CanvasHUD). GameManager makes one when the scene has
/// none; the bars and texts it shows are the prefab's own children.
/// </summary>
public class MGCanvasHUD : MonoBehaviour
{
}
