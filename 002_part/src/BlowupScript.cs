using UnityEngine;

public partial class BlowupScript : MonoBehaviour
{
    public Item caller;
    public void CallBack()
    {
        Debug.Log("Calling back");
        // Runs the GetOut coroutine on this object, so destroying it stops the sequence partway
        // through.
        StartCoroutine(GetOut());
    }
    public void EndOfThis()
    {
        Destroy(this.gameObject);
    }
}
