// The host's part of the Unity player for this game: it registers the scenes, loads scene 0, steps frames of 0.1 s of
// game time and plays typed commands, one a line, from standard input (end of input quits the game).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const float FrameTime = 0.1f;

    public static int Main(string[] args)
    {
        UnityHost.PersistentDataPath = args.Length == 2 && args[0] == "--data"
            ? args[1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "idle-merge-game");
        Directory.CreateDirectory(UnityHost.PersistentDataPath);
        Start();

        string line;
        while (!UnityHost.HasQuit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception exception)
            {
                Console.WriteLine("error: " + (exception.InnerException ?? exception).Message);
            }
        }

        if (!UnityHost.HasQuit)
        {
            Application.Quit();
        }
        return 0;
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        // Long enough for Init and Loading to hand on to the next scene.
        Step(5);
    }

    public static void Step(int frames)
    {
        for (int i = 0; i < frames && !UnityHost.HasQuit; i++)
        {
            UnityHost.Step(FrameTime);
        }
    }

    public static void Run(string[] words)
    {
        if (words.Length == 0)
        {
            return;
        }

        switch (words[0])
        {
            case "wait":
                Step((int)Math.Round(Parse(words[1]) / FrameTime));
                return;
            case "tap":
                Tap(Find<IPointerClickHandler>(words[1], words.Length > 2 ? int.Parse(words[2]) : 0));
                break;
            case "drag":
                Drag(Find<IBeginDragHandler>(words[1], int.Parse(words[2])), new Vector3(Parse(words[3]), Parse(words[4]), 0));
                break;
            case "call":
                Call(words[1], words[2], words.Skip(3).ToArray());
                break;
            case "back":
                UnityHost.PressBack();
                break;
            case "show":
                Show();
                return;
            case "quit":
                Application.Quit();
                return;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        Step(1);
    }

    private static float Parse(string value)
    {
        return float.Parse(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The n-th active object whose name starts with name and that a pointer can hit: it (or a parent) handles the
    /// event, and a 2D collider on it is enabled.
    /// </summary>
    private static GameObject Find<THandler>(string name, int n)
    {
        GameObject found = UnityHost.AllGameObjects()
            .Where(x => x.activeInHierarchy && x.name.StartsWith(name) && Handler<THandler>(x) != null)
            .Where(x => x.GetComponent<Collider2D>() == null || x.GetComponent<Collider2D>().enabled)
            .ElementAtOrDefault(n);
        if (found == null)
        {
            throw new InvalidOperationException("nothing to hit named " + name + " " + n);
        }
        return found;
    }

    private static THandler Handler<THandler>(GameObject target)
    {
        for (Transform current = target.transform; current != null; current = current.parent)
        {
            THandler handler = current.GetComponents<THandler>().FirstOrDefault(x => !(x is Behaviour behaviour) || behaviour.enabled);
            if (handler != null)
            {
                return handler;
            }
        }
        return default(THandler);
    }

    private static PointerEventData Pointer(GameObject target, Vector3 worldPoint)
    {
        Vector3 screen = Camera.main != null ? Camera.main.WorldToScreenPoint(worldPoint) : worldPoint;
        return new PointerEventData(null) { position = screen, pressPosition = screen, pointerPress = target, pointerDrag = target };
    }

    private static void Tap(GameObject target)
    {
        Handler<IPointerClickHandler>(target).OnPointerClick(Pointer(target, target.transform.position));
    }

    /// <summary>
    /// Begin drag, drag, end drag. A handler that clears pointerDrag in OnBeginDrag ends the drag there, as in Unity.
    /// </summary>
    private static void Drag(GameObject target, Vector3 worldPoint)
    {
        PointerEventData eventData = Pointer(target, target.transform.position);
        eventData.dragging = true;
        Handler<IBeginDragHandler>(target).OnBeginDrag(eventData);
        if (eventData.pointerDrag == null)
        {
            return;
        }

        eventData.position = Pointer(target, worldPoint).position;
        Handler<IDragHandler>(target)?.OnDrag(eventData);
        eventData.dragging = false;
        Handler<IEndDragHandler>(target)?.OnEndDrag(eventData);
    }

    /// <summary>
    /// What a UI button's persistent call does: a public method of a component on the active object.
    /// </summary>
    private static void Call(string name, string method, string[] args)
    {
        foreach (GameObject gameObject in UnityHost.AllGameObjects().Where(x => x.activeInHierarchy && x.name.StartsWith(name)))
        {
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                MethodInfo info = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (info != null)
                {
                    info.Invoke(component, info.GetParameters().Select((x, i) => Convert.ChangeType(args[i], x.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                    return;
                }
            }
        }
        throw new InvalidOperationException("no active " + name + " with " + method);
    }

    /// <summary>
    /// What is on screen: each active sprite with its position, each active image and text, and the open popups.
    /// </summary>
    private static void Show()
    {
        foreach (GameObject gameObject in UnityHost.AllGameObjects().Where(x => x.activeInHierarchy))
        {
            SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.enabled && sprite.sprite != null && sprite.color.a > 0)
            {
                Vector3 position = gameObject.transform.position;
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "sprite {0} {1} ({2:0.00}, {3:0.00})", gameObject.name, sprite.sprite.name, position.x, position.y));
            }

            Image image = gameObject.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null)
            {
                Console.WriteLine("image " + gameObject.name + " " + image.sprite.name);
            }

            Text text = gameObject.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            {
                Console.WriteLine("text " + gameObject.name + ": " + text.text);
            }

            if (gameObject.GetComponent<BasePopup>() != null)
            {
                Console.WriteLine("popup " + gameObject.name);
            }
        }
        Console.WriteLine("end");
    }
}
