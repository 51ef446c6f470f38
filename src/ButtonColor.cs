/*
 * A level-select button that shows an unlocked or locked sprite and loads its level's scene only
 * when unlocked, by comparing MyNumber with MaxLevel on GameManager.Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonColor : MonoBehaviour
{
    GameManager gm;
    public int MyNumber;
    public Sprite Good;
    public Sprite Bad;
    Image sr;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        sr = gameObject.GetComponent<Image>();
        // The sprite is chosen once here, so a later change to MaxLevel doesn't show until Start
        // runs again.
        if (MyNumber <= gm.MaxLevel)
        {
            sr.sprite = Good;
        } else
        {
            sr.sprite = Bad;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadScene()
    {
        Debug.Log("Hit scene load");
        if (MyNumber <= gm.MaxLevel)
        {
            // For MyNumber 2 this loads the scene "Map2"; a locked button does nothing.
            SceneManager.LoadScene("Map" + MyNumber.ToString());
        }
    }
}
