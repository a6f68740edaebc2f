/*
 * Keeps one persistent object that switches background music by scene index and, every 180
 * seconds, loads a fresh interstitial ad and shows it once it has loaded. Show can also be called
 * directly, and each call replaces the previous ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class Ads : MonoBehaviour {
    private InterstitialAd reklamObjesi;
    public AudioSource sound;
    public AudioClip[] sounds;
    public string caPub = "XXX";

    /// <summary>
    /// The first instance wins, and later copies destroy themselves in Awake, so only one ad timer
    /// coroutine runs.
    /// </summary>
    public static Ads obje = null;
    void Awake()
    {
        if (obje == null)
        {
            obje = this;
            DontDestroyOnLoad(this);
            StartCoroutine("ShowAds");
        }else if (this != obje)
        {
            Destroy(gameObject);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        
        // Scenes 0 and 1 use sounds[0] and later scenes use sounds[1]. The clip name check stops a
        // track that is already playing from restarting.
        if (level < 2)
        {
            if (sound.clip.name != "Menu") {
                sound.clip = sounds[0];
                sound.Play();
            }
        }
        else
        {
            if (sound.clip.name != "Game")
            {
                sound.clip = sounds[1];
                sound.Play();
            }
        }
    }
    IEnumerator ShowAds()
    {
        while(true)
        {
            yield return new WaitForSeconds(180f);
            Show();
        }
    }
    public void Show()
    {
        // A new request replaces the last ad: its waiting coroutine stops and it is destroyed.
        StopCoroutine("ReklamiGoster");
        if (reklamObjesi != null)
            reklamObjesi.Destroy();
        reklamObjesi = new InterstitialAd(caPub);
        AdRequest istek = new AdRequest.Builder().Build();
        reklamObjesi.LoadAd(istek);
        StartCoroutine("ReklamiGoster");
    }
    IEnumerator ReklamiGoster()
    {
        // Polls once per frame until the ad loads, or until the next Show stops this coroutine.
        while(!reklamObjesi.IsLoaded())
        {
            yield return null;
        }
        reklamObjesi.Show();
    }
}
