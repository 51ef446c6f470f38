using UnityEngine;

public class GameManager : MonoBehaviour
{
    public int MaxLevel;

    #region Singleton
    public static GameManager Instance { get; private set; }

    void Awake()
    {
        // A newer manager replaces the old one, so MaxLevel comes from whichever instance woke
        // last.
        if (Instance != null)
            Destroy(Instance);
        Instance = this;
    }
    #endregion
}
