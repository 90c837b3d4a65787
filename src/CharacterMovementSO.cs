/*
 * Asset holding the character's move and climb speeds, created from the Configs menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterMovementSO", menuName = "Configs/CharacterMovementSO")]
public class CharacterMovementSO : ScriptableObject
{
    public float MoveSpeed = 4;
    public float ClimbSpeed = 3;
}
