/*
 * Plays a timed opening cutscene. Start finds the scene objects by name, starts the camera pan and
 * wind sound, and launches two coroutines that run side by side: one fades the screen in and out
 * before loading scene 0, and one flies the crows and wind.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening.Plugins.Options;

public class OpeningMnager : MonoBehaviour
{
    public GameObject mainCamera;
    public Image fadeUI;

    public GameObject crow1;
    public GameObject crow2;
    public GameObject wind;

    public AudioSource windSound;
    public AudioSource birdSound;
    // Use this for initialization
    void Start()
    {
        DataManager.getInstance.ShowOpening();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        wind = GameObject.Find("Wind");
        windSound = GameObject.Find("windSound").GetComponent<AudioSource>();
        birdSound = GameObject.Find("birdSound").GetComponent<AudioSource>();
        
        crow1 = GameObject.Find("Crow1");
        crow2 = GameObject.Find("Crow2");
        crow2.GetComponent<Animator>().speed = 1.5f;

        mainCamera = GameObject.Find("MainCamera");
        fadeUI = GameObject.Find("Fade").GetComponent<Image>();
        
        // The camera pans 5 units right over 8 seconds, ending just as Fade begins darkening the
        // screen again.
        mainCamera.transform.DOMoveX(mainCamera.transform.position.x + 5f, 8f);
        StartCoroutine(Fade());
        StartCoroutine(CrowFly());

        windSound.Play();
    }

    public IEnumerator CrowFly()
    {
        yield return new WaitForSeconds(3f);
        birdSound.Play();

        wind.transform.DOMoveX(wind.transform.position.x + 3.3f, 4.5f);
        
        crow1.transform.DOMoveX(crow1.transform.position.x + 25f, 3f);
        crow2.transform.DOMoveX(crow2.transform.position.x + 30f, 3f);
    }

    public IEnumerator Fade()
    {
        yield return new WaitForSeconds(2f);

        fadeUI.DOFade(0f, 1f);
        
        // Counted from Start, the fade-in runs from 2 to 3 s, the fade-out from 8 to 9 s, and the
        // scene loads at 11 s.
        yield return new WaitForSeconds(6f);
        
        fadeUI.DOFade(1f,1f);

        yield return new WaitForSeconds(3f);

        SceneManager.LoadScene(0);
    }
    
}
