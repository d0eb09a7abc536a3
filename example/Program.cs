// Plays Unity's part: loads the main menu, then runs one command a line from standard input (see
// README.md) and prints a short report after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GlobalInfo;
using UnityEngine;

// Seconds per simulated frame; "wait 1" runs 1 / 0.02 = 50 frames.
const float frame = 0.02f;
// Lets float.Parse read "0.5" with a dot on any machine, and the report prints dots too.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register();
Host.Load(1);
Report();

string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    try
    {
        switch (words[0])
        {
            case "wait":
                // Rounds half to even, so "wait 0.01" gives 0.5 and runs no frame; zero or
                // negative seconds run none either.
                for (int i = (int)Math.Round(float.Parse(words[1]) / frame); i > 0 && !Host.quit; i--)
                    Host.Frame(frame);
                break;
            case "drag":
                Host.Drag(float.Parse(words[1]), float.Parse(words[2]));
                Host.Frame(frame);
                break;
            case "escape":
                Host.Press(KeyCode.Escape);
                Host.Frame(frame);
                break;
            case "set":
                // ChangeType turns "3" into an int or "true" into a bool; text that does not fit
                // throws FormatException, which the catch below answers.
                var field = typeof(MainGameInfo).GetField(words[1]);
                if (field == null)
                {
                    Console.WriteLine("MainGameInfo has no field " + words[1]);
                    continue;
                }
                field.SetValue(null, Convert.ChangeType(words[2], field.FieldType));
                break;
            default:
                Click(words[0], words.ElementAtOrDefault(1));
                break;
        }
    }
    catch (Exception e) when (e is FormatException or IndexOutOfRangeException)
    {
        Console.WriteLine("usage: HANDLER [BUTTON] | wait SECONDS | drag DX DY | escape | set FIELD VALUE");
        continue;
    }
    Report();
}

// A button's click: the scene behaviour's public handler, with UIButton.current the named button.
void Click(string handler, string button)
{
    // The cast gives ?? one type for both behaviours; the loading scene has neither, so every
    // handler is reported missing there.
    var behaviour = Host.sceneObjects
        .Select(o => (MonoBehaviour)o.GetComponent<MainMenuBehaviour>() ?? o.GetComponent<GameManager>())
        .FirstOrDefault(b => b != null);
    // DeclaredOnly limits handlers to the behaviour's own public parameterless methods, so
    // inherited ones such as StartCoroutine are refused.
    var method = behaviour?.GetType().GetMethod(handler, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
    if (method == null)
    {
        Console.WriteLine($"no handler {handler} in scene {Host.scene}");
        return;
    }
    // Mission buttons are named "0" to "10"; with no button word, current is set to null.
    UIButton.current = Host.sceneObjects.FirstOrDefault(o => o.name == button)?.GetComponent<UIButton>();
    if (button != null && UIButton.current == null)
    {
        Console.WriteLine($"no button {button} in scene {Host.scene}");
        return;
    }
    method.Invoke(behaviour, null);
    // One frame, so a load the handler asked for happens, and its coroutines advance, before the
    // report.
    Host.Frame(frame);
}

void Report()
{
    var objects = Host.sceneObjects;
    // Every label in the scene, active or not, listed as its name then its text.
    var labels = objects.Select(o => o.GetComponent<UILabel>()).Where(l => l != null).Select(l => $"{l.name} {l.text}");
    var slider = objects.Select(o => o.GetComponent<UISlider>()).FirstOrDefault(s => s != null);
    Console.WriteLine($"scene {Host.scene}: {string.Join(" ", objects.Where(o => o.activeInHierarchy).Select(o => o.name))}");
    Console.WriteLine($"  labels [{string.Join(", ", labels)}] slider {slider?.value} timeScale {Time.timeScale} volume {AudioListener.volume}"
        + $" mission {MainGameInfo.currentMission} turn {MainGameInfo.scr_horSpeed} {MainGameInfo.scr_verSpeed}");
}
