// The console host: it does the engine's part. It creates the GameManager object as the scene
// would, then reads commands until its input ends:
//   frames N       runs N frames of 1/60 s
//   click PATH     a touch on the Button at that path, e.g. MainMenu/StartBtn
//   drag X Y       the fight panel's joystick pushed to (X, Y); release: let go
//   screen         prints what the screen shows
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

new GameObject("GameManager").AddComponent<GameManager>();
// The scene's first frame: Start shows the main menu.
Engine.Frame();
var dragging = false;
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    var joystick = GameObject.Find("FightPanel/Joystick")?.GetComponent<ETCJoystick>();
    switch (words[0])
    {
        case "frames":
            for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame();
            break;
        case "click":
            var button = GameObject.Find(words[1])?.GetComponent<Button>();
            if (button == null) Console.WriteLine("no button at " + words[1]);
            else button.onClick.Invoke();
            break;
        case "drag" when joystick != null:
            if (!dragging) joystick.onMoveStart.Invoke();
            dragging = true;
            joystick.onMove.Invoke(new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
            break;
        case "release" when joystick != null:
            dragging = false;
            joystick.onMoveEnd.Invoke();
            break;
        case "screen":
            foreach (var root in Engine.Roots) PrintObject(root.transform, root.name);
            foreach (var cat in CatsMgr.Instance.Cats) Console.WriteLine($"cat {cat.name} at {(Vector2)cat.transform.position} {cat.CatState} EXP {cat.EXP}");
            foreach (var farm in FarmsMgr.Instance.Farms)
                if (farm.gameObject.activeSelf) Console.WriteLine($"farm at {(Vector2)farm.transform.position}");
            break;
        default:
            Console.WriteLine("not understood: " + line);
            break;
    }
}

void PrintObject(Transform transform, string path)
{
    if (!transform.gameObject.activeSelf) return;
    var text = transform.GetComponent<Text>();
    if (text != null) Console.WriteLine($"{path}: {text.text}");
    var slider = transform.GetComponent<Slider>();
    if (slider != null) Console.WriteLine($"{path}: slider {slider.value:0.##}");
    var image = transform.GetComponent<Image>();
    if (image != null) Console.WriteLine($"{path}: fill {image.fillAmount:0.##}");
    foreach (var child in transform) PrintObject(child, path + "/" + child.name);
}
