using UnityEngine;

public class GameManager : MonoBehaviour
{
    private static GameManager instance;
    public int MaxLevel = 1;

    private GameManager()
    {
    }

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                // This only builds a plain C# object that Unity never attaches to a GameObject;
                // the menu reads the manager that Awake set here, never a copy waiting to be destroyed.
                instance = new GameManager();
            }
            return instance;
        }
    }

    private void Awake()
    {
        // The first manager survives scene loads and keeps MaxLevel; any copy in a reloaded menu
        // destroys itself.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        } else
        {
            Destroy(gameObject);
        }

    }

}
