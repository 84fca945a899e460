/*
 * Plays background music and one-shot effects through a singleton built on first access to
 * Instance, which owns the persistent GameObject and the shared BGM AudioSource. PlayBgm picks a
 * clip from the current game state and obeys the "BGM" setting. Play obeys the "MUSIC" setting and
 * a distance limit.
 */
using UnityEngine;
using JALTEVIO;
using JALTEVIO.Framework;
using EVBEZA;

public class AudioSystem : MonoBehaviour
{
    private static AudioSystem _instance;
    public static AudioSource BGMAudioSource;

    private static Transform MainCameratransform;

    public static AudioSystem Instance
    {
        get
        {
            // The first access needs Camera.main to exist, because its transform is read here. The
            // created object survives scene loads.
            if (null == _instance)
            {
                GameObject go = new GameObject("Audio Manager");

                DontDestroyOnLoad(go);
                _instance = go.AddComponent<AudioSystem>();
                BGMAudioSource = go.AddComponent<AudioSource>();
                AudioSystem.MainCameratransform = Camera.main.transform;
            }
            return _instance;
        }
    }

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void PlayBgm()
    {
        if (GameKernel.Get<ISettingSys>().getSettingValue("BGM") == "On")
        {
            this.transform.SetParent(Camera.main.transform);
            this.transform.localPosition = Vector3.zero;

            AudioClip ac = ResourceSystem.Instance.GetCachedGo(GetBgmStr()) as AudioClip;

            if (ac == null)
            {
                return;
            }
            // Playback restarts only when nothing is playing or the clip differs, so repeated
            // calls with the same clip don't restart it.
            if (false == BGMAudioSource.isPlaying || BGMAudioSource.clip != ac)
            {  
                BGMAudioSource.clip = ac;
                BGMAudioSource.Play();
                BGMAudioSource.loop = true;
                BGMAudioSource.volume = 0.2f;
            }
        }
        else
        {
            BGMAudioSource.Stop();
        }
    }

    public string GetBgmStr()
    {
        string str = string.Empty;
        EnmGameState eGameState = GameKernel.Get<IGameState>().GetCurGameState();
        // Only GS_LOGIN maps to a path; any other state yields an empty path.
        switch (eGameState)
        {
            case EnmGameState.GS_LOGIN:
                str = "Audio/BGM_LOGIN";
                break;
        }

        return str;
    }
    public void Play(string str, Vector3 position, float volume = 1)
    {
        // Sounds more than 30 units from the main camera are dropped. For example, a distance of
        // 31 plays nothing.
        if (Vector3.Distance(Camera.main.transform.position, position) > 30)
        {
            return;
        }
        if (GameKernel.Get<ISettingSys>().getSettingValue("MUSIC") == "On")
        {
            AudioClip ac = ResourceSystem.Instance.GetCachedGo(str) as AudioClip;
            AudioSource.PlayClipAtPoint(ac, position, volume);
        }
    }

}
