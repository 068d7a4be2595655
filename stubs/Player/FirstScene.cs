// Stand-in for the Unity player's first scene: the objects the scene file would hold, built in code.
using UnityEngine;

public static class FirstScene
{
    /// <summary>GameUpdater with its inactive GameLauncher and the updater view, as the first scene holds them.</summary>
    public static GameUpdater Build()
    {
        var launcher = new GameObject("GameLauncher");
        launcher.SetActive(false);
        launcher.AddComponent<GameLauncher>();
        var panels = Object.Instantiate(Resources.Load<GameObject>("UpdaterPanels"));
        panels.name = "UpdaterPanels";
        var updaterObject = new GameObject("GameUpdater");
        updaterObject.SetActive(false);
        GameUpdater updater = updaterObject.AddComponent<GameUpdater>();
        updater.gameLauncher = launcher;
        updater.updaterPanels = panels.GetComponent<UpdaterPanels>();
        updater.IsTest = false;
        updaterObject.SetActive(true);
        return updater;
    }
}
