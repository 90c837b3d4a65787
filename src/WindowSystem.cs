/*
 * Keeps a list of registered windows. BrokeWindow picks one at random and breaks it unless it is
 * already broken.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowSystem
{
    TemperatureSystem _temperature;
    List<Window> windows = new List<Window>();

    public WindowSystem(TemperatureSystem temperature)
    {
        _temperature = temperature;
    }

    public void RegisterWindow(Window window)
    {
        windows.Add(window);
    }

    private void BrokeWindow()
    {
        // Integer Random.Range excludes its upper bound, so the index runs from 0 to Count−1. With
        // no windows registered, the indexing below throws.
        var rndWindow = Random.Range(0, windows.Count);

        if (!windows[rndWindow].IsBroken)
        {
            windows[rndWindow].BreakWindow();
        }
    }
}
