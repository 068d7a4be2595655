/*
 * Shows one role's name, hp and state in the fight list. The panel calls Reset, then SetFormat for
 * state 1, then SetState and SetInfo. While the state is 1, Update rewrites the state text each
 * frame with the whole seconds left of a rebirthTime countdown, using the format as a
 * string.Format pattern. For other states the panel writes Manifest.state directly.
 */
using UnityEngine;
using UnityEngine.UI;
public class FightGamePanelCellManifest
{
    [UIManifestComment("name")]
    public Text name;
    [UIManifestComment("state")]
    public Text state;
    [UIManifestComment("hp")]
    public Text hp;
}
public class FightGamePanelCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(FightGamePanelCellManifest))]
    public string paneldata;
    FightGamePanelCellManifest manifest;

    public override void Init()
    {
        manifest = ReadManifest<FightGamePanelCellManifest>(paneldata);
    }


    public void SetInfo(string name, int hp)
    {
        manifest.name.text = name;
        manifest.hp.text = hp.ToString();
    }

    public void SetState(int state)
    {
        // A new death counts down from rebirthTime again.
        if (state == 1 && m_state != 1)
            m_rebirthtimer = 0;
        m_state = state;
    }

    string m_format = string.Empty;

    public void SetFormat(string format)
    {
        m_format = format;
    }


    /// <summary>
    /// Returns the cell to state 0 with empty texts and format, so Update writes nothing until a
    /// new state 1 arrives.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        manifest.name.text = string.Empty;
        manifest.state.text = string.Empty;
        manifest.hp.text = string.Empty;
        m_state = 0;
        m_format = string.Empty;
        m_rebirthtimer = 0;
    }
    public FightGamePanelCellManifest Manifest
    {
        get
        {
            return manifest;
        }
    }
    int m_state;
    float m_rebirthtimer;
    /// <summary>
    /// Counts up from the last switch to state 1: after 12.4 s, 60 - 12.4 truncates to 47. The
    /// value stays 0 until 61 s, then goes negative and the text stops changing. An empty format
    /// leaves the text as the panel set it.
    /// </summary>
    void Update()
    {
        if(m_state==1)
        {
            m_rebirthtimer += Time.deltaTime;
            int value = (int)(rebirthTime - m_rebirthtimer);
            if (value>=0&&!m_format.Equals(string.Empty))
            {
                manifest.state.text = string.Format(m_format, (int)(rebirthTime - m_rebirthtimer));
            }
        }
    }
    /// <summary>
    /// Seconds the revive countdown starts from, counted locally from when the cell's state last became 1.
    /// </summary>
    const int rebirthTime = 60;
}
