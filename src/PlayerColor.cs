/*
 * Marks which material index of the player mesh's renderer cPlayer.Initialize tints.
 */
using UnityEngine;

public class PlayerColor : MonoBehaviour
{
    public int ColoredMaterialIdx = 0;
}
