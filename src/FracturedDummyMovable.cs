/*
 * A MonoBehaviour that declares no fields or methods of its own.
 */
using UnityEngine;

public class FracturedDummyMovable : MonoBehaviour
{
}
