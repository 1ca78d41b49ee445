/*
 * Holds a sale SKU string and a TextMesh reference.
 */
using UnityEngine;

public class TxtDiscount : MonoBehaviour
{
	public string skuSale;

	private TextMesh mesh;
}
