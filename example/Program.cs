// The start: loads the menu, then plays lines of typed input ("KEY SECONDS", "wait SECONDS",
// "click BUTTON") and prints a status line after each.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

// The scene builders must be registered before the first frame, because the frame that carries out
// a load looks its builder up by name.
Scenes.Register();
SceneManager.LoadScene("Menu");
// One frame carries out the load: the menu is built at its end, and its scripts get Start in the
// frame after.
Scenes.Run(Scenes.Step);
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Lines of fewer than two words, such as a blank line or a bare "wait", are skipped; a key
    // name must match a KeyCode name exactly, so "d 0.3" throws, while "D 0.3" holds D for 6
    // frames.
    if (words.Length < 2) continue;
    if (words[0] == "click") Scenes.Click(words[1]);
    else Scenes.Run(float.Parse(words[1], CultureInfo.InvariantCulture),
        words[0] == "wait" ? new KeyCode[0] : new[] { Enum.Parse<KeyCode>(words[0]) });
    Console.WriteLine(Status());
}

static string Status()
{
    GameManager gm = GameManager.Instance;
    if (Engine.Scene == "Menu")
    {
        return "Menu MaxLevel " + gm.MaxLevel + " |" + string.Concat(Enumerable.Range(1, 3).Select(n =>
            " Level" + n + " " + GameObject.Find("Level" + n).GetComponent<UnityEngine.UI.Image>().sprite?.name));
    }
    PlayerMove p = GameObject.Find("Player").GetComponent<PlayerMove>();
    // WorldToCell floors each axis, so a player halfway from x 1 to x 2 still reports cell 1.
    Vector3Int cell = p.ground.WorldToCell(p.transform.position);
    string death = p.DeathButton1.activeSelf ? " death " + Label(p.Death1) + " " + Label(p.Death2) : "";
    GameObject[] panels = { p.Intro, p.ButtonDisplay, p.EscalationMark, p.WinB, p.LoosePB, p.LooseCB, p.PukeImage };
    string items = string.Concat(p.Items.GetComponentsInChildren<Item>().Select(i => i.gameObject.GetComponent<SpriteRenderer>())
        .Select(s => " " + s.gameObject.name + "=" + (s.enabled ? s.sprite.name + (s.flipX ? "(flipX)" : "") : "hidden")));
    return Engine.Scene + " cell " + cell.x + "," + cell.y + " sprite " + p.gameObject.GetComponent<SpriteRenderer>().sprite?.name
        + " | up " + Label(p.Up) + " left " + Label(p.Left) + " down " + Label(p.Down) + " right " + Label(p.Right) + death
        + " | goal " + p.GoalItem.sprite?.name + " | time " + p.TimeLeft.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)
        + " | showing" + string.Concat(panels.Where(g => g.activeSelf).Select(g => " " + g.name))
        + " | items" + items + (GameObject.Find("BlowUp") != null ? " BlowUp" : "");
}

// The green channel is tested first: (1, 0, 0) and black read as red, (0, 1, 0) as green, and the
// default white gets no mark.
static string Label(TextMeshProUGUI label) =>
    label.text + (label.color.g < 0.2f ? "(red)" : label.color.r < 0.1f ? "(green)" : "");
