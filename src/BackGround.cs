/*
 * Plays two independent streams of random ambient sounds, bubbles and creepy noises, each on its
 * own AudioSource. Each stream has a countdown that Update lowers by the frame time. When a
 * countdown drops below zero, a random clip from that stream plays and a new delay is drawn from
 * the stream's min-max range. EndOfBubble turns the bubble stream off.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackGround : MonoBehaviour
{
    public AudioClip[] Bubbles;
    public AudioClip[] Creepy;
    public AudioSource AudioBub;
    public AudioSource AudioCre;
    public float BubMin;
    public float BubMax;
    public float CreMin;
    public float CreMax;
    private float curBub;
    private float curCre;

    // Start is called before the first frame update
    void Start()
    {
        // Starting at zero makes the first bubble play on the first frame, while the creepy stream
        // waits a full random delay.
        curBub = 0;
        curCre = Random.Range(CreMin, CreMax);        
    }

    // Update is called once per frame
    void Update()
    {
        curBub -= Time.deltaTime;
        if (curBub < 0)
        {
            if (AudioBub.enabled)
            {
                AudioBub.clip = Bubbles[Random.Range(0, Bubbles.Length)];
                AudioBub.Play();
            }
            // The delay is redrawn even when the source is disabled, so the timer keeps cycling
            // silently.
            curBub = Random.Range(BubMin, BubMax);
        }

        curCre -= Time.deltaTime;
        if (curCre < 0)
        {
            if (AudioCre.enabled)
            {
                AudioCre.clip = Creepy[Random.Range(0, Creepy.Length)];
                AudioCre.Play();
            }
            curCre = Random.Range(CreMin, CreMax);
        }


    }

    public void EndOfBubble()
    {
        AudioBub.enabled = false;
    }

}
