/*
 * Holds the flag sprite array that FlagManager reads from the instantiated prefab.
 */
using System;
using UnityEngine;

public class Flags : MonoBehaviour {
    public Sprite[] sprites;
}
