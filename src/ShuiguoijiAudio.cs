/*
 * Plays one screen's sounds by turning the GameObjects of its AudioSources on and off, rather than
 * calling Play and Stop.
 */
using UnityEngine;

public class ShuiguoijiAudio : MonoBehaviour {

    public AudioSource BGMAudioSource;
    public AudioSource PaomadengAusio;
    public AudioSource chenggongAudioSource;
    public AudioSource shibaiAudioSource;

    public void StartBGM()
    {
        BGMAudioSource.gameObject.SetActive(true);
    }

    public void StopBgm()
    {
        BGMAudioSource.gameObject.SetActive(false);
    }

    public void StartPaomadeng()
    {
        PaomadengAusio.gameObject.SetActive(true);
    }

    public void StopPaomadeng()
    {
        PaomadengAusio.gameObject.SetActive(false);
    }

    public void ShowResult(bool result)
    {
        if (result == true)
        {
            // Turning the object off and then on gives it a fresh enable, even when it is still
            // active from the previous result.
            chenggongAudioSource.gameObject.SetActive(false);
            chenggongAudioSource.gameObject.SetActive(true);
        }
        else
        {
            shibaiAudioSource.gameObject.SetActive(false);
            shibaiAudioSource.gameObject.SetActive(true);
        }
    }
}
