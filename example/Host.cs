using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The host's part: registers the scenes, runs frames at 30 a second and turns typed
/// commands into input and button clicks.</summary>
public static class Host
{
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        // At the end of this frame MainMenu is built and its objects get Awake and OnEnable, but
        // their Start waits for the next frame, because this frame's script list was taken before
        // the load.
        Engine.Frame();
    }

    public static void Run(float seconds)
    {
        // The frame count is seconds / deltaTime, rounded: wait 1.5 at 1/30 s runs 45 frames,
        // while wait 0.01 rounds to 0 and runs none.
        for (int i = 0; i < Mathf.RoundToInt(seconds / Time.deltaTime); i++) Engine.Frame();
    }

    public static void Command(string line)
    {
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float x = 0, y = 0;
        // x and y start at zero because Number may never run when the word count is wrong, in
        // which case point stays false.
        bool point = a.Length == 3 && Number(a[1], out x) && Number(a[2], out y);
        switch (a.FirstOrDefault())
        {
            case "wait" when a.Length == 2 && Number(a[1], out var s):
                Run(s);
                return;
            case "click" when a.Length == 3 && Click(a[1], a[2]):
                break;
            // GetMouseButtonDown sees this press in the next frame only, since Input.EndFrame then
            // copies mouseHeld into wasHeld.
            case "down" when point:
                Input.mouseHeld = true;
                Input.mousePosition = new Vector3(x, y, 0);
                break;
            case "move" when point:
                Input.mousePosition = new Vector3(x, y, 0);
                break;
            case "up" when a.Length == 1:
                Input.mouseHeld = false;
                break;
            case "key" when a.Length == 2 && Enum.TryParse<KeyCode>(a[1], out var key):
                Input.keysPressed.Add(key);
                break;
            case "show" when a.Length == 1:
                Show();
                return;
            default:
                Console.WriteLine("? wait S | click OBJECT METHOD | down X Y | move X Y | up | key NAME | show");
                return;
        }
        Engine.Frame();
    }

    static bool Number(string text, out float value) =>
        float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>As a Button's onClick: the public method of a script on the object of that name.</summary>
    static bool Click(string objectName, string methodName)
    {
        // Takes the first script on the object, in component order, that has a public
        // parameterless method of that name; a missing object or method gives false, so the switch
        // falls to the usage line.
        var click = GameObject.Find(objectName)?.GetComponents<MonoBehaviour>()
            .Select(b => (script: b, method: b.GetType().GetMethod(methodName, Type.EmptyTypes)))
            .FirstOrDefault(c => c.method != null);
        if (click?.method == null) return false;
        click.Value.method.Invoke(click.Value.script, null);
        return true;
    }

    static void Show()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name} at {Time.timeSinceLevelLoad:0.0} s");
        Print(GameObject.Find("Canvas").transform, "  ");
        var manager = UnityEngine.Object.FindObjectOfType<GameManager>();
        foreach (var leader in manager?.topone ?? new System.Collections.Generic.List<GameObject>())
        {
            var p = leader.transform.position;
            int count = leader.GetComponent<PlayerController>()?.Followercount ?? leader.GetComponent<AICharacter>().Followercount;
            Console.WriteLine($"  {leader.name} x {p.x:0.0} z {p.z:0.0} followers {count} {(leader.activeSelf ? "in play" : "out")}");
        }
    }

    static void Print(Transform parent, string indent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            var child = parent.GetChild(i);
            if (!child.gameObject.activeInHierarchy) continue;
            var text = child.GetComponent<Text>();
            Console.WriteLine(indent + child.name + (text != null ? " " + text.text : ""));
            Print(child, indent + "  ");
        }
    }
}
