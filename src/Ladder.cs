/*
 * Tells the injected movement controller when an object tagged Player enters or leaves this
 * trigger, turning the ladder state on or off and logging each change.
 */
using Coffee.Character;
using UnityEngine;
using Zenject;

public class Ladder : MonoBehaviour
{
    private CharacterMovementController _characterMovementController;
    [Inject]
    public void Construct(CharacterMovementController controller)
    {
        _characterMovementController = controller;
    }
    
    public void OnTriggerEnter(Collider other)
    {
        
        if (other.CompareTag("Player"))
        {
            // Enter and exit each set a fixed value rather than toggling it, so a repeated event
            // leaves the state unchanged.
            _characterMovementController.SetLadderState(true);
            Debug.Log("На лестнице");   
        }
    }
    

    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            _characterMovementController.SetLadderState(false);
            Debug.Log("Слез с лестницы");   
        }
        
    }
}
