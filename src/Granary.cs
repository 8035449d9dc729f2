/*
 * ShowAllProducts activates every GameObject in the inspector-set products array.
 */
using UnityEngine;
using LanleTix;

public class Granary : Singleton<Granary>
{
	[SerializeField]
	private GameObject[] products;

	public void ShowAllProducts()
	{
		foreach (GameObject product in products)
			product.SetActive(true);
	}
}
