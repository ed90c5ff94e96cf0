// The host's part of the engine: builds the scenes, runs a frame for each line of typed keys and
// prints the screen. Input lines: "[count] keys...", "[count]" alone, "click Class.Method", "show".
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Scenes.Register();
SceneManager.LoadScene("Menu");
Engine.Load();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
    if (words.Count > 0 && int.TryParse(words[0], out var times))
    {
        words.RemoveAt(0);
    }
    else
    {
        times = 1;
    }
    if (words.FirstOrDefault() == "show")
    {
        Show();
        continue;
    }
    if (words.FirstOrDefault() == "click")
    {
        Scenes.Click(words[1]);
        words.Clear();
    }
    KeyCode[] keys;
    try
    {
        keys = words.Select(w => Enum.Parse<KeyCode>(w, true)).ToArray();
    }
    catch (ArgumentException)
    {
        Console.WriteLine("unknown key in: " + line);
        continue;
    }
    for (int i = 0; i < times && !Engine.quit; i++)
    {
        Engine.Frame(keys);
    }
}

// Each active object that shows something, with its position and its text or fill.
static void Show()
{
    foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
    {
        var text = o.GetComponent<Text>();
        var image = o.GetComponent<Image>();
        if (text != null)
        {
            Console.WriteLine($"{o.name} {o.transform.position}: {text.text}");
        }
        else if (image != null && image.enabled)
        {
            Console.WriteLine($"{o.name} {o.transform.position} fill {image.fillAmount:0.00}");
        }
        else if (o.GetComponent<Camera>() != null || o.GetComponent<SpriteRenderer>() != null)
        {
            Console.WriteLine($"{o.name} {o.transform.position}");
        }
    }
}
