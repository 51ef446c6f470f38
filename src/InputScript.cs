/*
 * Lets the number keys 1 to 3, on the main row or the keypad, load Map1 to Map3. Each key works
 * only when its number is at most MaxLevel on GameManager.Instance, which is fetched once in
 * Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InputScript : MonoBehaviour
{

    GameManager gm;
    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey is true on every frame the key is held, not just on the first press.
        if (Input.GetKey(KeyCode.Alpha1) || Input.GetKey(KeyCode.Keypad1))
        {
            if (1 <= gm.MaxLevel)
            {
                SceneManager.LoadScene("Map1");
            }
        }

        if (Input.GetKey(KeyCode.Alpha2) || Input.GetKey(KeyCode.Keypad2))
        {
            if (2 <= gm.MaxLevel)
            {
                SceneManager.LoadScene("Map2");
            }
        }

        if (Input.GetKey(KeyCode.Alpha3) || Input.GetKey(KeyCode.Keypad3))
        {
            if (3 <= gm.MaxLevel)
            {
                SceneManager.LoadScene("Map3");
            }
        }
    }
}
