// Stand-in for Unity's sound, sprite, physics, animation, UI, text, tilemap and scene components:
// only what the game and the example call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class Sprite : Object { }

    // The stand-in speaker: prints what it plays and stops.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public void Play() => System.Console.WriteLine("play " + clip?.name);

        public void Stop() => System.Console.WriteLine("stop " + clip?.name);
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX, flipY;
        public int sortingOrder;
    }

    public class Collider2D : Behaviour { }

    // Plays the animation events of one clip that the host gives it, on its object's scripts.
    public class Animator : Behaviour
    {
        readonly List<(float time, string function)> events = new List<(float, string)>();
        float time;

        public void AddEvent(float at, string function) => events.Add((at, function));

        internal void Tick()
        {
            if (!enabled || Dead) return;
            float from = time;
            time += Time.deltaTime;
            foreach (var e in events.Where(e => e.time > from && e.time <= time)) Engine.Message(gameObject, e.function);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text;
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object { }

    // One-unit cells.
    public class Tilemap : Component
    {
        readonly HashSet<Vector3Int> tiles = new HashSet<Vector3Int>();

        public Vector3Int WorldToCell(Vector3 position) =>
            new Vector3Int((int)System.Math.Floor(position.x), (int)System.Math.Floor(position.y), 0);

        public bool HasTile(Vector3Int position) => tiles.Contains(position);

        public void SetTile(Vector3Int position, TileBase tile) => tiles.Add(position);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the frame every object not kept goes, and the scene's builder makes the new one.
        public static void LoadScene(string sceneName) => Engine.toLoad = sceneName;
    }
}
