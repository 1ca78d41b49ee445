// Stand-in for the 2DxFX asset's shiny reflection effect (_2dxFX_Shiny_Reflect): a sprite shader
// effect switched on and off with enabled; there is no rendering here.
using UnityEngine;

public class _2dxFX_Shiny_Reflect : MonoBehaviour
{
}
