/*
 * Marks a hidden object of a scene holder (the object the player has to find).
 */
using UnityEngine;

public class HiddenObject : MonoBehaviour
{
}
