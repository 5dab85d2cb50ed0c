/*
 * Runs a networked car's HUD and match flow. On the owned car, Start turns on the HUD canvas,
 * shows the stored counts and plays a countdown; when the countdown ends Istrue is set, which lets
 * CarControllerNetworking drive. Remote cars instead get a random skin, picked separately on each
 * client. While Istrue holds, Update sets the shared speed and steering and counts fuel down once
 * per second, stopping the car when the count or the fuel bar runs out, and ONGASLEAK shrinks the
 * bar on hits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerUI : MonoBehaviour
{
    [SerializeField] GameObject[] Gadgets;

    [SerializeField] Text PlayerScore;
    [SerializeField] GameObject LoadingScreen;
    GameObject MainCanvas;
    PhotonView photonView;
    [SerializeField] Text WinnerScore;
    [SerializeField] GameObject _Canvas;
    [SerializeField] GameObject countDown;
    [SerializeField] Text GasFuel;
    [SerializeField] Sprite localSkin;
    [SerializeField] Sprite[] diffSkin;
    [SerializeField] Text session_text;
    [SerializeField] Text gold_text;
    [SerializeField] Text snacther;
    [SerializeField] Text magnet;
    [SerializeField] Image gas_fuel;
    [SerializeField] float gas_leak;
    [HideInInspector]public float  current_fuel;
    public bool Istrue;
    [HideInInspector] public int currentGasFuel;
    private int gasfuel;
    private DataLoader dataLoader;
    private NetworkingScore networkingScore;
    [SerializeField] AudioClip[] audioClip;
    private AudioSource audioSource;
    private int initialGasFuel = 60;
    void Awake()
    {
        networkingScore = GetComponent<NetworkingScore>();
        current_fuel = gas_fuel.rectTransform.localScale.x;
        initialGasFuel = 60; 
        dataLoader = GameObject.Find("DataLoader").GetComponent<DataLoader>();
    }
    private void Start()
    {
        MainCanvas = GameObject.Find("MainCanvas");

        photonView = GetComponent<PhotonView>();

        if(!photonView.isMine)
        {
            gameObject.GetComponentInChildren<SpriteRenderer>().sprite = diffSkin[Random.Range(0, diffSkin.Length)];
        }
        else
        {

            audioSource = GetComponent<AudioSource>();
            _Canvas.SetActive(true);
            gameObject.GetComponentInChildren<SpriteRenderer>().sprite = localSkin;
            StartCoroutine(StartMatch());
            session_text.text = dataLoader.readJson.Result.gas_count.ToString();
            gold_text.text = dataLoader.readJson.Result.gold_count.ToString();
            snacther.text = dataLoader.readJson.Result.gadgets[0].quantity.ToString();
            magnet.text = dataLoader.readJson.Result.gadgets[1].quantity.ToString();
        }
    }
    void PlaySound(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }
    public void PlayHit()
    {
        audioSource.PlayOneShot(audioClip[5]);
    }
    public void StopSound()
    {
        audioSource.Stop();
    }
    void DisableGadgets()
    {
        for(int i = 0; i < Gadgets.Length; i++)
        {
            Gadgets[i].SetActive(false);
        }
    }
    void Update()
    {
        WinnerScore.text = networkingScore.score + " pts";
        PlayerScore.text = WinnerScore.text;
        if(Istrue)
        {
            // Speed is set every frame, so a zero left by an earlier frame is lifted again unless
            // fuel is still out.
            CarControllerNetworking.speedForce = 2f;
            MoveOnPath.Steering = 1.5f;
            // initialGasFuel was last set to 60 plus the whole seconds elapsed before the match,
            // so the count starts near 60. If Istrue was set at 6.4 s, the count is 66 - 6 = 60,
            // reaches 0 at 66 s and stops the car at 67 s.
            currentGasFuel = initialGasFuel - (int)Time.timeSinceLevelLoad;
            if (currentGasFuel >= 0 && current_fuel >= 0)
            {
                GasFuel.text = currentGasFuel.ToString();
            }
            else
                CarControllerNetworking.speedForce = 0;
        }
        else
        {
            initialGasFuel = 60 + (int)Time.timeSinceLevelLoad;
        }
        if(currentGasFuel > 0)
        {
            GasFuel.text = currentGasFuel.ToString();
        }
        // Only the owned car's HUD loads scene 3, once for each press.
        if(photonView.isMine && Input.GetKeyDown(KeyCode.Escape))
        {
            StartCoroutine(ButtonEvents.LoadAsync(3, LoadingScreen, 0));
        }
    }

    IEnumerator StartMatch()
    {
        // audioClip needs at least six entries: 0 to 4 are used here and 5 for the hit sound.
        PlaySound(audioClip[0]);
        MainCanvas.GetComponent<Canvas>().enabled = false;
        countDown.SetActive(true);
        yield return new WaitForSeconds(1f);
        PlaySound(audioClip[1]);
        PlaySound(audioClip[2]);
        PlaySound(audioClip[3]);
        PlaySound(audioClip[4]);
        // Clips 1 to 4 start together and are cut off five seconds later, when the gadgets are
        // hidden and driving unlocks, six seconds after Start.
        yield return new WaitForSeconds(5);
        StopSound();
        Handheld.Vibrate();
        DisableGadgets();
        countDown.SetActive(false);
        print("After 3 seconds");
        Istrue = true;
    }

    public void ONGASLEAK()
    {
        // Each hit leaks the shared amount, and the fuel bar shrinks to match.
        current_fuel -= GasTank.gas_leak;
        // current_fuel starts at the bar's x scale. From 1, with a leak of 0.1, about ten hits
        // empty it, and Update then holds the speed at zero.
        Vector3 scale = gas_fuel.rectTransform.localScale;
        scale.x = current_fuel;
        gas_fuel.rectTransform.localScale = scale;
    }

    public void MAINMENU()
    {
        StartCoroutine(ButtonEvents.LoadAsync(3, LoadingScreen, 0));
    }
}
