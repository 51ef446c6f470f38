/*
 * Runs the timed parts of a level: a loop that rotates which of three direction labels is red, a
 * delayed intro that hands control to the player, and the end sequence for a loss or a win.
 * EndGame sets GameState to 2 and halts the colour loop before starting EndOfGame. EndOfGame shows
 * a result panel, then loads a scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public partial class PlayerMove : MonoBehaviour
{
    /// <summary>
    /// Starts at 0, so the first tick turns Up red. The cycle is 0→1 (Up red), 1→2 (Down red), 2→0
    /// (Left red); Right is never made red here.
    /// </summary>
    int colorActive;
    public TextMeshProUGUI RedSelf;
    bool HasWon;

    IEnumerator putButtonsUp()
    {
        // The loop has no exit of its own and ends only when StopAllCoroutines runs. The wait
        // comes first, so each colour holds for a full timeToSwitch.
        while (true)
        {
            yield return new WaitForSeconds(timeToSwitch);
            if (colorActive == 0)
            {
                colorActive = 1;
                Up.color = new Color(0.929f, 0.137f, 0.137f);
                ButtonDisplay.GetComponent<Image>().sprite = DownHold;
                // Death1, Death2 and RedSelf are red only while Up is red, and green in the other
                // two states.
                Death1.color = new Color(0.929f, 0.137f, 0.137f);
                Death2.color = new Color(0.929f, 0.137f, 0.137f);
                RedSelf.color = new Color(0.929f, 0.137f, 0.137f);

                Down.color = new Color(0.086f, 0.740f, 0.145f);
                Left.color = new Color(0.086f, 0.740f, 0.145f);
                Right.color = new Color(0.086f, 0.740f, 0.145f);
            }
            else if (colorActive == 1)
            {
                colorActive = 2;
                Down.color = new Color(0.929f, 0.137f, 0.137f);
                ButtonDisplay.GetComponent<Image>().sprite = LeftHold;
                Death1.color = new Color(0.086f, 0.740f, 0.145f);
                Death2.color = new Color(0.086f, 0.740f, 0.145f);
                RedSelf.color = new Color(0.086f, 0.740f, 0.145f);

                Up.color = new Color(0.086f, 0.740f, 0.145f);
                Left.color = new Color(0.086f, 0.740f, 0.145f);
                Right.color = new Color(0.086f, 0.740f, 0.145f);
            }
            else if (colorActive == 2)
            {
                colorActive = 0;
                Left.color = new Color(0.929f, 0.137f, 0.137f);
                ButtonDisplay.GetComponent<Image>().sprite = UpAll;
                Death1.color = new Color(0.086f, 0.740f, 0.145f);
                Death2.color = new Color(0.086f, 0.740f, 0.145f);
                RedSelf.color = new Color(0.086f, 0.740f, 0.145f);

                Up.color = new Color(0.086f, 0.740f, 0.145f);
                Down.color = new Color(0.086f, 0.740f, 0.145f);
                Right.color = new Color(0.086f, 0.740f, 0.145f);
            }

        }
    }
    IEnumerator GameIntro()
    {
        // Two end-of-frame waits mean Intro appears only after two frames have been rendered.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Intro.SetActive(true);
        yield return new WaitForSeconds(IntroTime);
        Intro.SetActive(false);
        GoPlayer();
    }

    public void EndGame(bool win)
    {
        GameState = 2;
        // This stops putButtonsUp and GameIntro. It must come before either StartCoroutine below,
        // or EndOfGame would be stopped as well.
        StopAllCoroutines();
        // Every object tagged Bubble needs a BackGround component, or this call throws.
        foreach (var item in GameObject.FindGameObjectsWithTag("Bubble"))
        {
            item.GetComponent<BackGround>().EndOfBubble();
        }
        if (win == false)
        {

            AudioSo.clip = Pukes;
            AudioSo.volume = 1f;
            AudioSo.Play();
            AudioMusic.Stop();
            Instantiate(Bogracs);
            Bogracs.CallBack();
            StartCoroutine(EndOfGame(false));
            PukeImage.SetActive(true);
        }
        else
        {
            // The win path runs only once.
            if (HasWon == false)
            {
                HasWon = true;
                AudioSo.clip = Wins;
                AudioMusic.Stop();
                AudioSo.volume = 1f;
                AudioSo.Play();


                StartCoroutine(EndOfGame(true));
            }
        }
    }
    IEnumerator EndOfGame(bool win)
    {
        // From EndGame to the scene change takes 2 + EndTime seconds; with EndTime 3 that is 5
        // seconds.
        yield return new WaitForSeconds(2f);
        if (win == false)
        {
            LoosePB.SetActive(true);
            yield return new WaitForSeconds(EndTime);
            LoosePB.SetActive(false);
            // A loss reloads this level's scene, named "Map" plus LevelNum.
            SceneManager.LoadScene("Map" + LevelNum.ToString());
        }
        else
        {
            WinB.SetActive(true);
            yield return new WaitForSeconds(EndTime);
            WinB.SetActive(false);
            // MaxLevel never drops: winning level 3 raises 3 to 4 but leaves 5 unchanged.
            GameManager.Instance.MaxLevel = Mathf.Max(GameManager.Instance.MaxLevel, LevelNum + 1);
            BackToMain();
        }

    }
}
