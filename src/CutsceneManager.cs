/*
 * Runs one cutscene at a time as a coroutine on the singleton. Play starts it; Stop, which is also
 * called on ExitScene, ends it through static flags that the coroutine polls every frame. Panels
 * stay hidden meanwhile, and the CutsceneBegin and CutsceneEnd events carry the name.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 剧情管理。
/// </summary>
public class CutsceneManager : ManagerTemplate<CutsceneManager>
{
    public static bool IsPlaying { get { return m_isPlaying; } }
    private static bool m_isPlaying = false;
    private static bool m_stop = false;

    protected override void InitManager()
    {
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, OnExitScene);
    }

    private static void OnExitScene(GameEventTypes eventType, QuickVarList args)
    {
        Stop();
    }

    public static void Play(string name)
    {
        // IsPlaying turns true before StartCoroutine returns, so a repeat Play in the same frame
        // is rejected too.
        if (IsPlaying) return;
        MonoBehaviourSingleton<CutsceneManager>.Instance.StartCoroutine(
            MonoBehaviourSingleton<CutsceneManager>.Instance.PlayInternal(name));
    }

    public static void Stop()
    {
        m_stop = true;
    }

    private IEnumerator PlayInternal(string name)
    {
        // The cutscene is loaded and shown inside the Play call and stays until Stop (or leaving
        // the scene); it is unloaded on the frame after that.
        m_isPlaying = true;
        // Clears any Stop issued while nothing was playing, so a stale request can't end this
        // cutscene at once.
        m_stop = false;
        // For name "Intro" the bundle is "cutscenes/intro.bundle", while the asset itself is still
        // looked up as "Intro".
        string path = "cutscenes/" + name.ToLower() + ".bundle";
        GameObject csObj = Instantiate(AssetLoadManager.LoadAsset<GameObject>(path, name));

        using (var vars = QuickVarList.Get())
        {
            vars.AddString(name);
            GameEventManager.RaiseEvent(GameEventTypes.CutsceneBegin, vars);
        }

        PanelManager.HideAllPanel();

        while (!m_stop)
            yield return null;

        Destroy(csObj);
        AssetLoadManager.UnLoadAssetBundle(path);

        // Flags are reset before CutsceneEnd is raised, so its handlers may start another
        // cutscene.
        m_isPlaying = false;
        m_stop = false;

        using (var vars = QuickVarList.Get())
        {
            vars.AddString(name);
            GameEventManager.RaiseEvent(GameEventTypes.CutsceneEnd, vars);
        }

        //关闭剧情面板
        PanelManager.ClosePanel("CutSceneSubtitlePanel", true);
        PanelManager.ClosePanel("CutscenePanel", true);
        PanelManager.ShowAllPanel();
        yield break;
    }

    public static void ShowCutSceneSubtitlePanel()
    {
        MonoBehaviourSingleton<CutsceneManager>.Instance.StartCoroutine(
            MonoBehaviourSingleton<CutsceneManager>.Instance.OpenCutSceneSubtitlePanel());
    }

    private IEnumerator OpenCutSceneSubtitlePanel()
    {
        // Unscaled wait: half a second regardless of Time.timeScale.
        yield return new WaitForSecondsRealtime(0.5f);
    }
}
