/*
 * Drives one level: the player steps one cell at a time on a tilemap grid and carries recipe items
 * one by one to the exit before each item's timer runs out. Start readies the level in the
 * pre-play state, and GoPlayer switches to play, selects the first item and shows the first key
 * layout. Update then advances the item timer and the layout timer, reads movement keys through
 * the current row of codes, and ends the game on a timeout or a death key. OnTriggerEnter2D and
 * SetupNextItem share ItemCooking and HoldingStuff, and MovePlayer and ChangeSprite share
 * currentdir.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class PlayerMove : MonoBehaviour
{
    bool isMoving;
    private Vector3 origPos, targetPos;
    public float timeToMove;
    public float timeToShowCode;
    public Tilemap wall;
    public Tilemap ground;
    public float timeToSwitch;
    public float timeToWarn;
    public int LevelMin; // Index of first code
    public int LevelMax;
    /// <summary>
    /// Row of codes in use, kept within LevelMin to LevelMax.
    /// </summary>
    private int currentcode;
    private float switchTime;

    public GameObject ButtonDisplay;
    public GameObject DeathButton1;
    public GameObject DeathButton2;
    public TextMeshProUGUI Up;
    public TextMeshProUGUI Down;
    public TextMeshProUGUI Left;
    public TextMeshProUGUI Right;
    public TextMeshProUGUI Death1;
    public TextMeshProUGUI Death2;

    private Vector3 currentdir;

    public int[] Recipe;
    /// <summary>
    /// Seconds allowed per item, indexed like Recipe, so it needs at least as many entries.
    /// </summary>
    public float[] Collect;

    public GameObject Items;
    public SpriteRenderer GoalItem;

    public Image TimeLeft;

    float timeToCollect;
    /// <summary>
    /// Index into Recipe of the item being fetched. It is -1 before play and reaches Recipe.Length
    /// once every item is done.
    /// </summary>
    int ItemCooking;

    Item[] AllItems;

    bool HoldingStuff;

    public Item Bogracs;

    public Sprite UpAll;
    public Sprite DownEmpty;
    public Sprite DownHold;
    public Sprite LeftEmpty;
    public Sprite LeftHold;
    SpriteRenderer OurRenderer;

    GameManager gm;

    /// <summary>
    /// Each row is one key layout. Columns 0 to 3 are the keys for up, left, down and right, in the
    /// order Update reads them. Columns 4 and 5 are keys that lose the game when pressed, and
    /// KeyCode.None means there is no such key. A None in column 0 leaves no key for moving up.
    /// </summary>
    KeyCode[,] codes = new KeyCode[,] {
        { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.None, KeyCode.None }, 
        { KeyCode.W, KeyCode.A, KeyCode.D, KeyCode.S, KeyCode.None, KeyCode.None },
        { KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D, KeyCode.None, KeyCode.None },
        { KeyCode.W, KeyCode.S, KeyCode.D, KeyCode.A, KeyCode.None, KeyCode.None },
        { KeyCode.W, KeyCode.D, KeyCode.A, KeyCode.S, KeyCode.None, KeyCode.None },
        { KeyCode.W, KeyCode.D, KeyCode.S, KeyCode.A, KeyCode.None, KeyCode.None },
        { KeyCode.None, KeyCode.A, KeyCode.D, KeyCode.S, KeyCode.None, KeyCode.None },
        { KeyCode.None, KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.None, KeyCode.None },
        { KeyCode.None, KeyCode.S, KeyCode.D, KeyCode.A, KeyCode.None, KeyCode.None },
        { KeyCode.None, KeyCode.S, KeyCode.A, KeyCode.D, KeyCode.None, KeyCode.None },
        { KeyCode.None, KeyCode.D, KeyCode.A, KeyCode.S, KeyCode.None, KeyCode.None },
        { KeyCode.None, KeyCode.D, KeyCode.S, KeyCode.A, KeyCode.None, KeyCode.None },
        { KeyCode.None, KeyCode.A, KeyCode.Delete, KeyCode.End, KeyCode.D, KeyCode.S },
        { KeyCode.None, KeyCode.D, KeyCode.Delete, KeyCode.End, KeyCode.A, KeyCode.S },
        { KeyCode.None, KeyCode.S, KeyCode.Delete, KeyCode.End, KeyCode.A, KeyCode.D },
        { KeyCode.None, KeyCode.S, KeyCode.Delete, KeyCode.End, KeyCode.D, KeyCode.A },
        { KeyCode.W, KeyCode.Delete, KeyCode.End, KeyCode.D, KeyCode.A, KeyCode.S },
        { KeyCode.W, KeyCode.Delete, KeyCode.End, KeyCode.A, KeyCode.D, KeyCode.S },
        { KeyCode.W, KeyCode.Delete, KeyCode.End, KeyCode.D, KeyCode.S, KeyCode.A },
        { KeyCode.W, KeyCode.Delete, KeyCode.End, KeyCode.S, KeyCode.D, KeyCode.A }
    };

    int GameState; // 0 = Pre, 1 = Play, 2 = Post

    public GameObject Intro;
    public float IntroTime;
    public float EndTime;

    public int LevelNum;

    public AudioClip Drops, Picksup, Wins, Pukes;
    public AudioClip[] Mage;
    public AudioSource AudioSo, AudioMusic;

    public GameObject PukeImage;
    public GameObject WinB;
    public GameObject LoosePB;
    public GameObject LooseCB;
    public GameObject EscalationMark;

    /// <summary>
    /// Moves on to the next recipe entry, or wins once past the last one. For a three-item recipe,
    /// ItemCooking going from 2 to 3 triggers the win.
    /// </summary>
    void SetupNextItem()
    {
        ItemCooking++;

        if (ItemCooking == Recipe.Length)
        {
            Debug.Log("You WON!");

            WinB.SetActive(true);
            LoosePB.SetActive(false);
            LooseCB.SetActive(false);
            AudioSo.clip = Wins;
            AudioSo.Play();

            EndGame(true);
            return;
        }

        timeToCollect = 0;
        HoldingStuff = false;
        // GoPlayer calls this before setting GameState to 1, so the first item gets no drop sound
        // or sprite change.
        if (GameState == 1) {
            ChangeSprite();
            AudioSo.clip = Drops;
            AudioSo.Play();
        }

        // The goal icon copies the sprite of the item whose ID matches. With several matches the
        // last one wins; with none, the old sprite stays.
        foreach (Item equip in AllItems)
        {
            if (equip.ID == Recipe[ItemCooking])
            {
                GoalItem.sprite = equip.gameObject.GetComponent<SpriteRenderer>().sprite;
            }
        }

    }

    public void GoPlayer()
    {
        // Only the first call counts, since Update calls this on every frame Space is held in the
        // pre-play state.
        if (GameState != 0)
        {
            return;
        }
        Intro.SetActive(false);
        AudioMusic.Play();
        SetupNextItem();
        StartCoroutine(ChangeCode(true));
        StartCoroutine(putButtonsUp());
        PukeImage.SetActive(false);
        GameState = 1;
    }

    public void BackToMain()
    {
        SceneManager.LoadScene("Menu");
    }

    // Start is called before the first frame update
    void Start()
    {
        WinB.SetActive(false);
        LoosePB.SetActive(false);
        LooseCB.SetActive(false);
        EscalationMark.SetActive(false);

        GameState = 0;
        Intro.SetActive(true);
        StartCoroutine(GameIntro());
        isMoving = false;

        // Clamps LevelMax to the last row of codes, so with these 20 rows a LevelMax of 25 becomes
        // 19.
        if (LevelMax > codes.GetLength(0) - 1)
        {
            LevelMax = codes.GetLength(0) - 1;
        }

        OurRenderer = gameObject.GetComponent<SpriteRenderer>();

        AllItems = Items.GetComponentsInChildren<Item>();

        // Starting at -1 makes the first SetupNextItem land on index 0.
        ItemCooking = -1;

        currentdir = Vector3.down;

        // The GameManager is looked up here by object name rather than through
        // GameManager.Instance.
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        Debug.Log("Current MaxLevel is " + gm.MaxLevel.ToString());
    }

    // Update is called once per frame
    void Update()
    {
        if (GameState == 0)
        {
            if (Input.GetKey(KeyCode.Space)) { GoPlayer(); }
            return;
        }

        if (GameState != 1)
        {
            return;
        }

        timeToCollect += Time.deltaTime;
        // With Collect 20 and 5 seconds used, the bar fill is 1 - 5/20 = 0.75. Past 20 seconds,
        // Bogracs blows up and the level is lost.
        if (timeToCollect > Collect[ItemCooking])
        {
            Bogracs.Ruin();
            Debug.Log("You LOST! Death by potion");

            WinB.SetActive(false);
            LoosePB.SetActive(false);
            LooseCB.SetActive(true);

            EndGame(false);
        }
        else
        {
            TimeLeft.fillAmount = 1 - (timeToCollect / Collect[ItemCooking]);
        }

        switchTime += Time.deltaTime;
        // With timeToSwitch 10 and timeToWarn 3, the warning mark shows from 7 seconds and the
        // layout changes at 10.
        if (switchTime > (timeToSwitch - timeToWarn))
        {
            EscalationMark.SetActive(true);
        }
        if (switchTime > timeToSwitch)
        {
            switchTime = 0;
            EscalationMark.SetActive(false);
            StartCoroutine(ChangeCode(false));
        }
        
        // StartCoroutine runs MovePlayer up to its first yield at once, so isMoving is already
        // true for the checks below and only one move starts per frame. CanMove is reached only
        // when the key is held and no move is running, so holding a key into a wall plays the
        // blocked sound on each such frame.
        if (Input.GetKey(codes[currentcode, 0]) && !isMoving && CanMove(Vector3.up))
            StartCoroutine(MovePlayer(Vector3.up));

        if (Input.GetKey(codes[currentcode, 1]) && !isMoving && CanMove(Vector3.left))
            StartCoroutine(MovePlayer(Vector3.left));

        if (Input.GetKey(codes[currentcode, 2]) && !isMoving && CanMove(Vector3.down))
            StartCoroutine(MovePlayer(Vector3.down));

        if (Input.GetKey(codes[currentcode, 3]) && !isMoving && CanMove(Vector3.right))
            StartCoroutine(MovePlayer(Vector3.right));

        // The None check keeps rows without a death key from testing KeyCode.None.
        if ((codes[currentcode, 4] != KeyCode.None) && Input.GetKey(codes[currentcode, 4]))
        {
            Debug.Log("You Lost. Died from shit");
            WinB.SetActive(false);
            LoosePB.SetActive(true);
            LooseCB.SetActive(false);
            PukeImage.SetActive(true);
            AudioSo.clip = Pukes;
            AudioSo.Play();
            EndGame(false);
        }
        if ((codes[currentcode, 5] != KeyCode.None) && Input.GetKey(codes[currentcode, 5]))
        {
            Debug.Log("You Lost. Died from shit");
            WinB.SetActive(false);
            LoosePB.SetActive(true);
            LooseCB.SetActive(false);
            PukeImage.SetActive(true);
            AudioSo.clip = Pukes;
            AudioSo.Play();
            EndGame(false);
        }
    }

    

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Expects every object touched to carry an Item component.
        int IDTouched = collision.gameObject.GetComponent<Item>().ID;

        // Touching the current goal item sets HoldingStuff; touching the exit (ID 0) while holding
        // advances the recipe.
        if (IDTouched == Recipe[ItemCooking])
        {
            HoldingStuff = true;
            ChangeSprite();
            AudioSo.clip = Picksup;
            AudioSo.Play();
        }

        if (IDTouched == 0 && HoldingStuff)
        {
            SetupNextItem();
        }
    }

    /// <summary>
    /// Shows the key panel with the new layout. On launch the layout is LevelMin; otherwise a
    /// different row is drawn at random.
    /// </summary>
    IEnumerator ChangeCode(bool launch)
    {
        ButtonDisplay.SetActive(true);

        if (launch)
        {
            currentcode = LevelMin;
        } else
        {
            int oldcode = currentcode;
            // Integer Random.Range excludes its upper bound, hence LevelMax + 1: for LevelMin 2
            // and LevelMax 5, rows 2 to 5 can come up. The LevelMax > LevelMin test stops an
            // endless loop when only one row is allowed.
            while (currentcode == oldcode && LevelMax > LevelMin)
            {
                currentcode = Random.Range(LevelMin, LevelMax + 1);
            }
        }

        Up.text = codes[currentcode, 0].ToString();
        Left.text = codes[currentcode, 1].ToString();
        Down.text = codes[currentcode, 2].ToString();
        Right.text = codes[currentcode, 3].ToString();
        if (codes[currentcode, 4] != KeyCode.None)
        {
            DeathButton1.SetActive(true);
            Death1.text = codes[currentcode, 4].ToString();
        } else
        {
            DeathButton1.SetActive(false);
        }
        if (codes[currentcode, 5] != KeyCode.None)
        {
            DeathButton2.SetActive(true);
            Death2.text = codes[currentcode, 5].ToString();
        } else
        {
            DeathButton2.SetActive(false);
        }

        // The panel stays visible for timeToShowCode seconds, counted in frame time, and then
        // hides.
        float elapsedTime = 0;
        while (elapsedTime < timeToShowCode)
        {
            elapsedTime += Time.deltaTime;

            yield return null;
        }

        ButtonDisplay.SetActive(false);
    }

    private bool CanMove(Vector3 direction)
    {
        // The target cell comes from the ground tilemap's grid and is checked on the wall tilemap,
        // so both need the same grid layout.
        Vector3Int gridPosition = ground.WorldToCell(transform.position + direction);
        if (wall.HasTile(gridPosition))
        {
            // Only indices 0 to 2 are drawn, so Mage needs at least three clips.
            AudioSo.clip = Mage[Random.Range(0, 3)];
            AudioSo.Play();
            return false;
        }
        else return true;        
    }

    /// <summary>
    /// Facing right reuses the left sprites mirrored with flipX. Facing up uses one sprite whether
    /// holding or not.
    /// </summary>
    private void ChangeSprite()
    {
        if (currentdir == Vector3.up)
        {
            OurRenderer.sprite = UpAll;
            OurRenderer.flipX = false;
        }
        if ((currentdir == Vector3.down) && HoldingStuff)
        {
            OurRenderer.sprite = DownHold;
            OurRenderer.flipX = false;
        }
        if ((currentdir == Vector3.down) && !HoldingStuff)
        {
            OurRenderer.sprite = DownEmpty;
            OurRenderer.flipX = false;
        }
        if ((currentdir == Vector3.left) && HoldingStuff)
        {
            OurRenderer.sprite = LeftHold;
            OurRenderer.flipX = false;
        }
        if ((currentdir == Vector3.left) && !HoldingStuff)
        {
            OurRenderer.sprite = LeftEmpty;
            OurRenderer.flipX = false;
        }
        if ((currentdir == Vector3.right) && HoldingStuff)
        {
            OurRenderer.sprite = LeftHold;
            OurRenderer.flipX = true;
        }
        if ((currentdir == Vector3.right) && !HoldingStuff)
        {
            OurRenderer.sprite = LeftEmpty;
            OurRenderer.flipX = true;
        }
    }

    /// <summary>
    /// Moves the player one world unit in direction over timeToMove seconds, with isMoving blocking
    /// new moves until it ends.
    /// </summary>
    IEnumerator MovePlayer(Vector3 direction)
    {
        isMoving = true;
        currentdir = direction;
        ChangeSprite();
        float elapsedTime = 0;
        origPos = transform.position;
        targetPos = origPos + direction;

        while (elapsedTime < timeToMove)
        {
            transform.position = Vector3.Lerp(origPos, targetPos, (elapsedTime / timeToMove));
            elapsedTime += Time.deltaTime;

            yield return null;
        }

        // The loop stops before the fraction reaches 1, so this final snap puts the player exactly
        // on the target cell.
        transform.position = targetPos;

        isMoving = false;
    }
}
