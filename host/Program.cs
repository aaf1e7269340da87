// The start: what the engine's host does for the game. It builds the scenes (see Scenes), loads the
// boot scene, runs the frame loop and turns typed commands into taps, drags and button clicks.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using IngameDebugConsole;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Session session = new Session();
        string line;
        while ((line = Console.ReadLine()) != null && session.Run(line)) { }
    }
}

/// <summary>One run of the game from GameBoot, played one command line at a time.</summary>
public class Session
{
    private readonly PointerEventData pointer = new PointerEventData();

    public Session()
    {
        Engine.Reset();
        UnityEngine.Screen.width = 750;
        UnityEngine.Screen.height = 1334;
        Engine.RegisterScene(0, Scenes.BuildBoot);
        Engine.RegisterScene(SceneIndex.MainScene, Scenes.BuildMain);
        SceneManager.LoadScene(0);
        Engine.Step();
    }

    /// <summary>Runs one command and prints the state line; false once the game has quit.</summary>
    public bool Run(string line)
    {
        string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        try
        {
            switch (w[0])
            {
                case "wait": Engine.RunFor(double.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "tap": Tap(Target(w, 1)); break;
                case "drag": Drag(Target(w, 1), Target(w, w[1] == "slot" ? 3 : 2)); break;
                case "press": Press(w); break;
                case "focus":
                    Engine.Broadcast("OnApplicationFocus", w[1] == "on");
                    Engine.Broadcast("OnApplicationPause", w[1] != "on");
                    break;
                case "screen": PrintScreen(); break;
                case "quit": Application.Quit(); break;
                default: DebugLogConsole.ExecuteCommand(line); break;
            }
        }
        catch (Exception e)
        {
            // The scripts' own exceptions are logged where they run; what lands here is a command
            // that names nothing on screen or is missing a number.
            Console.WriteLine("error: " + line.Trim() + ": " + e.Message);
        }
        PrintState();
        return !Engine.HasQuit;
    }

    private static T[] Active<T>(Type type = null)
    {
        return Engine.Hierarchy().Where(g => g.activeInHierarchy).Select(g => g.GetComponent(type ?? typeof(T)))
            .Where(c => c != null && (!(c is Behaviour b) || b.enabled)).Cast<T>().ToArray();
    }

    /// <summary>The world point of "slot N", "blender", "trash", "nothing" or an in-game button's event name.</summary>
    private static Vector3 Target(string[] w, int i)
    {
        switch (w[i])
        {
            case "slot": return Active<FruitSlot>().First(s => s.slotIndex == int.Parse(w[i + 1])).transform.position;
            case "blender": return Active<BlenderHandle>().First().transform.position;
            case "trash": return Engine.Hierarchy().First(g => g.CompareTag("TRASH")).transform.position;
            case "nothing": return new Vector3(-3.2f, 5f, 0f);
            default: return Active<InGameBaseButton>().First(b => Scenes.Get<string>(b, "evetnName") == w[i]).transform.position;
        }
    }

    // The pointer events go to the MainDragHandle of the view on screen, as the event system sends them.
    private void Point(Vector3 world, Action<MainDragHandle> send)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(world);
        MainDragHandle handle = Active<MainDragHandle>().FirstOrDefault();
        if (handle != null) Engine.Guard(() => send(handle));
    }

    private void Tap(Vector3 at)
    {
        Point(at, h => h.OnPointerDown(pointer));
        Engine.Step();
        Point(at, h => h.OnPointerUp(pointer));
        Engine.RunFor(0.3);
    }

    private void Drag(Vector3 from, Vector3 to)
    {
        Point(from, h => h.OnPointerDown(pointer));
        Engine.Step();
        Point(from, h => h.OnBeginDrag(pointer));
        for (int i = 1; i <= 5; i++)
        {
            Point(Vector3.Lerp(from, to, i / 5f), h => h.OnDrag(pointer));
            Engine.Step();
        }
        Point(to, h => h.OnPointerUp(pointer));
        Point(to, h => h.OnEndDrag(pointer));
        Engine.RunFor(0.3);
    }

    /// <summary>press TYPE[#K] MEMBER [ARG]: a public method of the K-th active TYPE, or a click on its Button field.</summary>
    private static void Press(string[] w)
    {
        string[] target = w[1].Split('#');
        Type type = typeof(View).Assembly.GetTypes().Concat(typeof(Component).Assembly.GetTypes())
            .First(t => t.Name == target[0] && typeof(Component).IsAssignableFrom(t));
        Component c = Active<Component>(type)[target.Length > 1 ? int.Parse(target[1]) : 0];
        object[] args = w.Skip(3).Select(a => (object)int.Parse(a)).ToArray();
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == w[2] && m.GetParameters().Length == args.Length);
        if (method != null)
        {
            Engine.Guard(() => method.Invoke(c, args));
            return;
        }
        Button button = Scenes.Get<Button>(c, w[2]);
        if (button.interactable) button.onClick.Invoke();
    }

    private static void PrintScreen()
    {
        foreach (GameObject g in Engine.Hierarchy().Where(g => g.activeInHierarchy))
        {
            string path = g.name;
            for (Transform t = g.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            Text text = g.GetComponent<Text>();
            Image image = g.GetComponent<Image>();
            Sprite sprite = image != null ? image.sprite : g.GetComponent<SpriteRenderer>()?.sprite;
            Console.WriteLine("screen " + path + (text != null ? " \"" + text.text + "\"" : "") + (sprite != null ? " [" + sprite.name + "]" : "")
                + (image != null ? " fill=" + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : ""));
        }
    }

    private static void PrintState()
    {
        ViewManager views = UnityEngine.Object.FindObjectOfType<ViewManager>();
        DataManager data = UnityEngine.Object.FindObjectOfType<DataManager>();
        FruitFieldManager field = UnityEngine.Object.FindObjectOfType<FruitFieldManager>();
        BaseDialog dialog = UnityEngine.Object.FindObjectOfType<DialogManager>() != null ? DialogManager.CurrentDialog() : null;
        GameSaveData s = data != null ? data.saveData : null;
        if (s == null)
        {
            Console.WriteLine("state loading");
            return;
        }
        string slots = string.Join(",", s.slotList.Select(d => (d.fruit_lv < 0 ? "-" : d.fruit_lv.ToString()) + (d.isWorking ? "w" : "") + (d.needVip ? "v" : "")));
        Console.WriteLine("state view=" + (views != null ? views.currentViewIndex.ToString() : "-")
            + " dialog=" + (dialog != null ? dialog.dialogID : DialogIndex.None)
            + " level=" + s.level + " exp=" + s.exp + " money=" + s.money + " cup=" + s.cup + " diamond=" + s.diamond
            + " x2=" + (field != null && field.isActiveX2 ? "on" : "off") + " slots=" + slots);
    }
}
