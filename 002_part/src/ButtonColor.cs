using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonColor : MonoBehaviour
{
    public int MyNumber;
    public Sprite Good;
    public Sprite Bad;


    public void LoadScene()
    {
        // Levels up to MaxLevel are unlocked; higher numbers ignore the click. Scene index is
        // offset by one, so level 1 loads scene 2.
        if (MyNumber <= GameManager.Instance.MaxLevel)
        {
            SceneManager.LoadScene(1 + MyNumber);
        }
    }

}
