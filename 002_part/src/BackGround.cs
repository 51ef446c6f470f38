using UnityEngine;

public class BackGround : MonoBehaviour
{
    public AudioClip[] Bubbles;
    public AudioClip[] Creepy;
    public AudioSource AudioBub;
    public AudioSource AudioCre;
    /// <summary>
    /// Min and max bounds for random intervals between ambient bubble and creepy sounds.
    /// </summary>
    public float BubMin;
    public float BubMax;
    public float CreMin;
    public float CreMax;
}
