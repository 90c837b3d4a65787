/*
 * Outline highlight contract: start and stop outlining a GameObject.
 */
using UnityEngine;

public interface IOutline
{
    void OnOutline();
    void StopOutline();
    GameObject GameObject { get; }
}
