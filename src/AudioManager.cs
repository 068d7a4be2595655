/*
 * A single MonoBehaviour owns three AudioSources, each on its own child object, and pairs each
 * with an AudioPlayGroup that Awake hands it to. Callers fill a group's play list, then ask it to
 * play; mute flags and volume fields sit on top of the sources' own volume. The static entry
 * points go through Get, which builds the manager on a persistent GameObject the first time.
 * Because AddComponent runs Awake at once, mInstance is already set when Get applies the saved
 * volumes. Effect playback through PlayFightAudio waits on m_bCanPlayFightHit, but the static
 * PlayAudio calls the effect group directly.
 */
using UnityEngine;

/// <summary>音效播放辅助类(单例)</summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake and by the Instance setter. Get compares it with Unity's null, so a destroyed
    /// manager counts as missing and a new one is built.
    /// </summary>
    private static AudioManager mInstance;
    /// <summary>全局实例对象</summary>
    public static AudioManager Instance
    {
        get
        {
            return mInstance;
        }
        set
        {
            mInstance = value;
        }
    }

    // 普通字段 =================================================

    // 对应三个声音播放组的播放列表
    private AudioPlayGroup _EnvirGroup = new AudioPlayGroup(AudioGroupTypes.Enviorment);
    private AudioPlayGroup _MusicGroup = new AudioPlayGroup(AudioGroupTypes.Music);
    private AudioPlayGroup _FightGroup = new AudioPlayGroup(AudioGroupTypes.Fight);

    private AudioSource _EnvirAudioSource;      // 背景音效的播放源
    private AudioSource _MusicAudioSource;      // 背景音乐的播放源
    private AudioSource _FightAudioSource;      // 音效的播放源

    private Transform mTransform;               // 物体的坐标

    private readonly float SOUND_DELAY_TIME = 0.1f;




    private float m_fLastFightAudioPlayerTime = 0f;

    /// <summary>
    /// Starts false, so PlayFightAudio plays nothing until a caller sets it true.
    /// </summary>
    public bool m_bCanPlayFightHit = false;


    // 普通属性 =================================================
    public AudioGroupTypes EnvirGroupType
    {
        get
        {
            return AudioGroupTypes.Enviorment;
        }
    }
    public AudioGroupTypes MusicGroupType
    {
        get
        {
            return AudioGroupTypes.Music;
        }
    }
    public AudioGroupTypes FightGroupType
    {
        get
        {
            return AudioGroupTypes.Fight;
        }
    }
    private float _EnvirMuteVolume = 1;         // 背景音效静音前声音
    private float _EnvirPlayVolume = 1;         // 背景音效播放的声音
    public float EnvirPlayVolume
    {
        get
        {
            return _EnvirPlayVolume;
        }
        set
        {
            // The setter only stores the value, clamped to 0..1 (1.5 becomes 1, -0.2 becomes 0).
            // The source's volume changes only where other code copies this field onto it, as
            // SetAudioVolume does.
            _EnvirPlayVolume = Mathf.Clamp01(value);
        }
    }

    private bool _EnvirMute = false;            // 背景音效静音
    /// <summary>
    /// Muting saves the current source volume and sets it to 0; unmuting writes the saved value
    /// back. Setting true again while muted changes nothing, so the saved value stays.
    /// Unmuting before any mute sets the volume to 1, not the 0.5 set in Awake.
    /// </summary>
    public bool EnvirMute
    {
        get { return _EnvirMute; }
        set
        {
            if (value && _EnvirMute)
                return;
            _EnvirMute = value;
            if (_EnvirAudioSource != null)
            {
                if (_EnvirMute)
                {
                    // 开启静音
                    _EnvirMuteVolume = _EnvirAudioSource.volume;  // 保存静音前的音量
                    _EnvirAudioSource.volume = 0;
                }
                else
                {
                    // 关闭静音
                    _EnvirAudioSource.volume = _EnvirMuteVolume;
                }

            }
        }
    }


    /// <summary>
    /// Works the same way as the environment pair. Starting at 1, an unmute with no earlier mute
    /// sets the music source to 1.
    /// </summary>
    private float _MusicMuteVolume = 1;         // 背景音乐静音前声音
    private float _MusicPlayVolume = 1;         // 背景音乐播放的声音
    public float MusicPlayVolume
    {
        get
        {
            return _MusicPlayVolume;
        }
        set
        {
            _MusicPlayVolume = Mathf.Clamp01(value);
        }
    }

    private bool _MusicMute = false;            // 背景音乐静音
    public bool MusicMute
    {
        get { return _MusicMute; }
        set
        {
            // Without this early return, a second mute would save the already-zeroed volume, and
            // unmuting would leave the source silent.
            if (value && _MusicMute)
                return;
            _MusicMute = value;
            if (_MusicAudioSource != null)
            {
                // Muting only sets the volume to 0. The clip keeps playing, so unmuting resumes it
                // where it is.
                if (_MusicMute)
                {
                    // 开启静音
                    _MusicMuteVolume = _MusicAudioSource.volume;  // 保存静音前的音量
                    _MusicAudioSource.volume = 0;
                }
                else
                {
                    // 关闭静音
                    _MusicAudioSource.volume = _MusicMuteVolume;
                }

            }
        }
    }


    /// <summary>
    /// Holds the effect source's volume from the last mute. Its starting 1 is what an unmute with
    /// no earlier mute writes.
    /// </summary>
    private float _FightMuteVolume = 1;         // 音效静音前声音
    private float _FightPlayVolume = 1;         // 音效播放的声音
    public float FightPlayVolume
    {
        get
        {
            return _FightPlayVolume;
        }
        set
        {
            _FightPlayVolume = Mathf.Clamp01(value);
        }
    }
    private bool _FightMute = false;            // 音效静音
    public bool FightMute
    {
        get { return _FightMute; }
        set
        {
            // Keeps a repeated mute from saving 0 over the volume that was stored before the first
            // mute.
            if (value && _FightMute)
                return;
            _FightMute = value;
            if (_FightAudioSource != null)
            {
                if (_FightMute)
                {
                    // 开启静音
                    _FightMuteVolume = _FightAudioSource.volume;  // 保存静音前的音量
                    _FightAudioSource.volume = 0;
                }
                else
                {
                    // 关闭静音
                    _FightAudioSource.volume = _FightMuteVolume;
                }

            }
        }
    }


    /// <summary>
    /// 清空音效的播放列表
    /// </summary>
    public void InitFightList()
    {
        _FightGroup.InitList();
    }

    /// <summary>
    /// 加载音效到播放列表
    /// </summary>
    /// <param name="fightName"></param>
    public void AddFightToAudioGroup(string fightName)
    {
        _FightGroup.AddFightToAudioGroup(fightName);
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlayFightAudio()
    {
        

        // The only gate on effect playback from this method. The static PlayAudio does not check
        // it.
        if (!m_bCanPlayFightHit)
            return; 
        _FightGroup.PlayAudio();

       

    }


    /// <summary>
    /// 停止指定播放组的声音
    /// </summary>
    public void StopAudio(AudioGroupTypes groupType)
    {
        // Each value matches one branch; any other value stops nothing. Fight goes to
        // StopFightAudio, which works on the source itself rather than on its group.
        if (groupType == AudioGroupTypes.Enviorment)
            StopEnvAudio();
        if (groupType == AudioGroupTypes.Music)
            StopMusicAudio();
        if (groupType == AudioGroupTypes.Fight)
            StopFightAudio();

    }


    /// <summary>
    /// 清空背景音乐的播放列表
    /// </summary>
    public void InitMusicList()
    {
        _MusicGroup.InitList();
    }


    /// <summary>
    /// 加载背景音乐到播放列表
    /// </summary>
    /// <param name="musicName"></param>
    public void AddMusicToAudioGroup(string musicName)
    {
        _MusicGroup.AddMusicToAudioGroup(musicName);
    }


    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void PlayMusicAudio()
    {
        _MusicGroup.PlayAudio();
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public void StopMusicAudio()
    {
        _MusicGroup.StopAudio();
    }

    /// <summary>
    /// 清空背景音效的播放列表
    /// </summary>
    public void InitEnvList()
    {
        _EnvirGroup.InitList();
    }


    /// <summary>
    /// 加载背景音效到播放列表
    /// </summary>
    /// <param name="envName"></param>
    public void AddEnvirToAudioGroup(string envName)
    {
        _EnvirGroup.AddEnvirToAudioGroup(envName);
    }


    /// <summary>
    /// 播放背景音效
    /// </summary>
    public void PlayEnvAudio()
    {
        _EnvirGroup.PlayAudio();
    }

    /// <summary>
    /// 停止背景音效
    /// </summary>
    public void StopEnvAudio()
    {
        _EnvirGroup.StopAudio();
    }



    /// <summary>
    /// 停止音效
    /// </summary>
    public void StopFightAudio()
    {
        
        // Unity's bool test on the source is false once it has been destroyed. Clearing the clip
        // afterwards means the next play must assign one again.
        if (_FightAudioSource)
        {
            if (_FightAudioSource.isPlaying)
                _FightAudioSource.Stop();
            _FightAudioSource.clip = null;
        }

    }


    void Start()
    {
        mTransform = transform;
    }

	void Update() 
    {
	}

	void OnEnable() 
    {
	}

	void OnDisable() 
    {
	}


    /// <summary>
    /// Must run before any group is used, since the groups only get their sources at the end of
    /// this method.
    /// </summary>
    private void Awake()
    {
        #region 组件属性

        // 创建3个播放组，分别放置背景音效，背景音乐和音效

        // 背景音效
        GameObject anEnvAudioGameObj = new GameObject("EnvirSource");
        _EnvirAudioSource = anEnvAudioGameObj.AddComponent<AudioSource>();

        // 背景音乐
        GameObject aMusicGameObj = new GameObject("MusicSource");
        _MusicAudioSource = aMusicGameObj.AddComponent<AudioSource>();

        // 音效
        GameObject aFightAudioGameObj = new GameObject("FightSource");
        _FightAudioSource = aFightAudioGameObj.AddComponent<AudioSource>();

        // The later assignment of 0 below replaces this 50, so the effective minimum distance is
        // 0.
        _EnvirAudioSource.minDistance = 50;
        _EnvirAudioSource.spread = 100;
        // localPosition is set before parenting, while it still equals the world position.
        // Assigning parent keeps the world position, so the source stays at the world origin: with
        // the manager at (10,0,0), the local offset becomes (-10,0,0).
        _EnvirAudioSource.transform.localPosition = new Vector3(0, 0, 0);
        _EnvirAudioSource.transform.parent = transform;

        // 嘈杂的音乐由远及近
         _EnvirAudioSource.rolloffMode = AudioRolloffMode.Custom;
        _EnvirAudioSource.dopplerLevel = 0; //多普勒效果展示
        _EnvirAudioSource.minDistance = 0;
        _EnvirAudioSource.maxDistance = 200;
        // This starting volume lasts only until something writes the volume again. Get replaces it
        // right away through SetMusicVolume and SetAudioVolume.
        _EnvirAudioSource.volume = 0.5f;




        _MusicAudioSource.minDistance = 0;
        _MusicAudioSource.spread = 100;
        _MusicAudioSource.transform.localPosition = new Vector3(0, 0, 0);
        _MusicAudioSource.transform.parent = transform;

        // 背景音乐由远及近
        _MusicAudioSource.rolloffMode = AudioRolloffMode.Custom;
        _MusicAudioSource.dopplerLevel = 0; //多普勒效果展示
        _MusicAudioSource.minDistance = 0;
        _MusicAudioSource.maxDistance = 200;
        _MusicAudioSource.volume = 0.5f;



        _FightAudioSource.minDistance = 0;
        // Spread is in degrees (0 to 360), so 200 is wider than the 100 used for the other two
        // sources.
        _FightAudioSource.spread = 200;
        _FightAudioSource.transform.localPosition = new Vector3(0, 0, 0);
        _FightAudioSource.transform.parent = transform;

        // 战斗音乐可以设置不由远及近
        _FightAudioSource.rolloffMode = AudioRolloffMode.Logarithmic;
        _FightAudioSource.dopplerLevel = 0; //多普勒效果展示
        _FightAudioSource.minDistance = 0;
        _FightAudioSource.maxDistance = 200;
        _FightAudioSource.volume = 0.5f;

        // Set before the groups are initialised, so Get's volume calls further down Awake's caller
        // chain find the manager already in place.
        mInstance = this;
        #endregion

        #region 初始化数据


        _EnvirGroup.InitGroup(_EnvirAudioSource);
        _MusicGroup.InitGroup(_MusicAudioSource);
        _FightGroup.InitGroup(_FightAudioSource);
        #endregion

    }

    /// <summary>
    /// The instance, made on first use with the volumes SettingPanel saved.
    /// </summary>
    static AudioManager Get()
    {
        // Unity's null check, so a destroyed manager is rebuilt here. DontDestroyOnLoad keeps the
        // new object across scene loads.
        if (mInstance == null)
        {
            GameObject go = new GameObject("AudioManager");
            DontDestroyOnLoad(go);
            // AddComponent runs Awake at once, which sets mInstance. The Set calls below call Get
            // again and now return this instance; they would recurse endlessly if the instance
            // were not set first.
            go.AddComponent<AudioManager>();
            // PlayerPrefs falls back to 1 when a key has never been saved.
            SetMusicVolume(PlayerPrefs.GetFloat("MusicVolume", 1));
            SetAudioVolume(PlayerPrefs.GetFloat("VoiceVolume", 1));
        }
        return mInstance;
    }

    /// <summary>
    /// Plays the audio_cfg sound id on the effect source at position, scaled by the row's volume.
    /// </summary>
    public static void PlayAudio(int id, Vector3 position)
    {
        // The lookup happens before Get, so the manager is built even for an id with no config
        // row.
        AudioCfg cfg = ConfigManager.Get<AudioCfgLoader>().GetConfig(id);
        AudioManager manager = Get();
        if (cfg == null)
            return;
        // There is one shared effect source, so each call moves it and a new call replaces the
        // previous sound's position.
        manager._FightAudioSource.transform.position = position;
        // For example, FightPlayVolume 0.8 times a row Volume of 0.5 gives 0.4.
        manager._FightAudioSource.volume = manager.FightPlayVolume * cfg.Volume;
        // Clearing the list first leaves only this one asset in it. Calling the group directly
        // bypasses the m_bCanPlayFightHit gate.
        manager.InitFightList();
        manager.AddFightToAudioGroup(cfg.AssetName);
        manager._FightGroup.PlayAudio();
    }

    public static void PlayAudio(int id, Transform target)
    {
        // Reads target.position before anything else, so a null target throws and nothing plays.
        PlayAudio(id, target.position);
    }

    public static void SetMusicVolume(float volume)
    {
        AudioManager manager = Get();
        manager.MusicPlayVolume = volume;
        // Copies the clamped value, not the argument: passing 1.3 stores 1 and sets the source to
        // 1.
        manager._MusicAudioSource.volume = manager.MusicPlayVolume;
    }

    /// <summary>
    /// The effect volume, for the effect and environment sources.
    /// </summary>
    public static void SetAudioVolume(float volume)
    {
        AudioManager manager = Get();
        // Both fields clamp. Passing 1.4 stores 1 in each, and the next line writes that 1 to both
        // the effect source and the environment source.
        manager.FightPlayVolume = manager.EnvirPlayVolume = volume;
        manager._FightAudioSource.volume = manager._EnvirAudioSource.volume = manager.FightPlayVolume;
    }
}
