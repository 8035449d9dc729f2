/*
 * Declares no fields or methods; it only gives GameObjects this component type.
 */
using UnityEngine;

public class ProductPart : MonoBehaviour
{
}
