using UnityEngine;

public class BlowupScript : MonoBehaviour
{
    public Item caller;

    /// <summary>
    /// Meant to be hit by an animation event on the blow-up prefab; with no caller set it does
    /// nothing.
    /// </summary>
    public void CallBack()
    {
        if (caller!= null)
        {
            caller.CallBack();
        }
    }

    public void EndOfThis()
    {
        Destroy(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
