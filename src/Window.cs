using UnityEngine;

/// <summary>
/// A window that WindowSystem can break.
/// </summary>
public class Window : MonoBehaviour
{
    public bool IsBroken { get; private set; }

    public void BreakWindow()
    {
        IsBroken = true;
    }
}
