/*
 * Reacts to anything entering this item's 2D trigger according to ID: a death item blows up once,
 * a ground-reach item plays its sound, and a collectable hides for two seconds. Ruin spawns the
 * blow-up prefab as a child and hands it this item, so BlowupScript.CallBack can call back into
 * CallBack to swap in the dead sprite.
 */
using UnityEngine;
using TMPro;

public class Item : MonoBehaviour
{
    public int ID; // -2 = GrdReach, -1 = Death, 0 = EXIT, rest = collectable item

    public GameObject BlowUpPrefab;

    public Sprite DeadSprite;
    private bool Triggered;
    public bool FlipX;
    public bool FlipY;

    public AudioSource AudioSo;

    SpriteRenderer sp;

    // Start is called before the first frame update
    void Start()
    {
        Triggered = false;
        sp = gameObject.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void Appear()
    {
        sp.enabled = true;
    }

    void Disappear()
    {
        sp.enabled = false;
        // Invoke calls Appear by name after 2 seconds. Only the renderer is hidden, so the
        // collider keeps working meanwhile.
        Invoke("Appear", 2);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (ID == -1 && ! Triggered)
        {
            Ruin();
        }

        if (ID == -2)
        {
            PlaySound();
        }

        if (ID > 0)
        {
            Disappear();
        }
    }

    void PlaySound()
    {
        if (AudioSo.clip != null)
        {
            AudioSo.Play();
        }
    }

    public void CallBack()
    {
        // Disabling the Animator keeps a running animation from overwriting the dead sprite set
        // below.
        Animator an = gameObject.GetComponent<Animator>();
        if (an != null)
        {
            an.enabled = false;
        }
        
        SpriteRenderer sp = gameObject.GetComponent<SpriteRenderer>();
        sp.sprite = DeadSprite;
        sp.flipX = FlipX;
        sp.flipY = FlipY;
        // Sorting order 5 draws the dead sprite above renderers with lower orders.
        sp.sortingOrder = 5;
    }

    public void Ruin()
    {
        // Triggered makes Ruin run only once per item, whether it comes from a trigger or from a
        // direct call such as the player's on Bogracs.
        if (Triggered) {  return; }
        Triggered = true;

        GameObject bm = Instantiate(BlowUpPrefab, transform.position, Quaternion.identity);
        bm.transform.parent = gameObject.transform;
        bm.GetComponent<BlowupScript>().caller = this;
        PlaySound();


    }
}
