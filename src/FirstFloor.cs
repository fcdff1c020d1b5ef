/*
 * Holds the building renderers of the tower's base floor, without a height.
 */
using System.Collections.Generic;
using UnityEngine;

public class FirstFloor : MonoBehaviour
{
    public List<Renderer> matBuilding;
}
