/*
 * Declares an empty component type with no fields or methods.
 */
using UnityEngine;
using DG.Tweening;
using Localization;

public class WaveController : MonoBehaviour {
    
}
