/*
 * Marks a hero object with its number, its index in listCharacters.
 */
using UnityEngine;

public class Characters : MonoBehaviour
{
    public int id;
}
