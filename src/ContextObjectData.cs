/*
 * Marker component: ContextStrategyController acts only on objects that carry it.
 */
using UnityEngine;

public class ContextObjectData : MonoBehaviour
{
}
