using UnityEngine;

public class Item : MonoBehaviour
{
    public int ID;
    public GameObject BlowUpPrefab;
    public Sprite DeadSprite;
    public bool FlipX;
    public bool FlipY;
    public AudioSource AudioSo;
    private SpriteRenderer sprite;
    private void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        // Flips are applied once in Start; changing FlipX or FlipY afterwards has no effect.
        sprite.flipX = FlipX;
        sprite.flipY = FlipY;
    }
    /// <summary>
    /// Resets the tint to white, then removes the object 0.4 seconds later.
    /// </summary>
    public void CallBack()
    {
        sprite.color = Color.white;
        Destroy(gameObject, 0.4f);
    }
    /// <summary>
    /// Swaps in the dead sprite and spawns the blow-up effect, handing it this item so the effect
    /// can call back later.
    /// </summary>
    public void Ruin()
    {
        sprite.sprite = DeadSprite;
        GameObject tmp = Instantiate(BlowUpPrefab, transform.position, Quaternion.identity);
        tmp.GetComponent<BlowupScript>().caller = this;
    }
}
