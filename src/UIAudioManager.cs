/*
 * Plays one click clip for every Button it can find, from a single object kept across scene loads.
 * Awake creates the AudioSource and subscribes to sceneLoaded. Each scan attaches a listener only
 * to buttons not already in the set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class UIAudioManager : MonoBehaviour
{
    public static UIAudioManager Instance;

    [Header("Audio")]
    public AudioClip buttonClickClip;

    private AudioSource audioSource;
    private HashSet<Button> registeredButtons = new HashSet<Button>();

    private void Awake()
    {
        // A duplicate destroys itself and returns before subscribing, so only the kept instance
        // handles scene loads.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void Start()
    {
        RegisterAllButtons();
    }

    // ---------------- SAHNE DEĞİŞİNCE ----------------
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        RegisterAllButtons();
    }

    private void RegisterAllButtons()
    {
        // Passing true also finds inactive buttons, so buttons on hidden panels get the sound too.
        foreach (Button btn in Object.FindObjectsOfType<Button>(true))
        {
            if (!registeredButtons.Contains(btn))
            {
                btn.onClick.AddListener(() => PlayButtonSound());
                registeredButtons.Add(btn);
            }
        }
    }

    // ---------------- SES ÇALMA ----------------
    public void PlayButtonSound()
    {
        if (buttonClickClip != null)
        {
            // volume scales this one-shot only.
            audioSource.PlayOneShot(buttonClickClip, volume);
        }
    }
    public float volume = 1f;
}
