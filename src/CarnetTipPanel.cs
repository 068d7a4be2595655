/*
 * Tip panel with two modes chosen by panel data: a five-second countdown to the next round, or a
 * win view with the total time. OnStart picks the mode. OnUpdate runs only while the countdown is
 * active, rewriting the timer text each frame and ticking a sound about once per second.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CarnetTipPanelManifest
{
    [UIManifestComment("next")]
    public Transform next;

    [UIManifestComment("win")]
    public Transform win;
    [UIManifestComment("totaltime")]
    public Text totaltime;
    [UIManifestComment("timer")]
    public Text timer;
    [UIManifestComment("tween")]
    public SimpleTween tween;
}
public class CarnetTipPanel : UIBase
{
    [UIComponentManifest(typeof(CarnetTipPanelManifest))]
    public string paneldata;
    private CarnetTipPanelManifest manifest;

    const int timer = 5;
    float time;

    bool isstart;
    float lasttime = 0;
    protected override void Init()
    {
        this.manifest = this.ReadManifest<CarnetTipPanelManifest>(this.paneldata);
        
    }

    protected override void OnStart()
    {
        // The tween's CanvasGroup starts fully transparent so that Play can fade it in.
        this.manifest.tween.GetComponent<CanvasGroup>().alpha = 0;
        // Needs at least two data entries: bool 0 picks the countdown, and int 1 is the total time
        // shown in the win view.
        if(this.Data!=null&&this.Data.Length>1)
        {
            if(this.Data.GetBool(0))
            {

                isstart = true;
                time = 0;

                SetActive(this.manifest.win.gameObject, false);
                SetActive(this.manifest.next.gameObject, true);
                this.manifest.tween.Play();
            }
            else
            {
                var totaltime = this.Data.GetInt(1);
                SetActive(this.manifest.win.gameObject, true);
                SetActive(this.manifest.next.gameObject, false);
                SetText(this.manifest.totaltime, string.Format(GetLanguageText("show_totaltime"), totaltime));
            }
        }
    }

    protected override void OnUpdate()
    {
        if (!isstart) return;
        time += Time.deltaTime;
        // The cast truncates toward zero: at time 0.4 it shows 4, at 5.6 it still shows 0, and the
        // countdown stops only once time reaches 6.
        var showtime = (int)(timer - time);
        if(showtime>=0)
        {
            SetText(this.manifest.timer, string.Format(GetLanguageText("show_nexttime"), showtime));
            // Ticks when a full second has passed since the last tick, but not while 0 is
            // displayed.
            if (time - lasttime >= 1 && showtime != 0)
            {
                AudioManager.PlayAudio(28, PanelManager.cachePanelMgrTransform);
                lasttime = time;
            }
        }
        else
        {
            isstart = false;
        }
       
    }
}
