// Does the engine's part: loads the scene, runs its first frame, then reads typed lines. A number
// runs that many frames; "Class.Method args" calls that public method on Class.Instance, as a
// button or another script would, and "Class.field value" sets that field. A short status
// follows each line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DiasGames.ThirdPersonSystem;
using UnityEngine;

GameManager manager = Scene.Build();
// One frame runs every live behaviour's Start and then its Update, so the first status already
// shows the state those calls leave.
Scene.RunFrames(1);
Console.WriteLine(Status());
string line;
// The loop ends when input closes and ReadLine gives null.
while ((line = Console.ReadLine()) != null)
{
    // Runs of spaces count as one separator; a blank line yields no words and prints nothing.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    // A leading whole number runs that many frames and the rest of the line is ignored; e.g. "50"
    // moves Time.time on by 50 × 0.02 = 1 second.
    if (int.TryParse(words[0], out int frames))
        Scene.RunFrames(frames);
    else if (Call(words[0], words[1..]) is object result)
        Console.WriteLine("-> " + result);
    // A status follows every non-blank line, whether frames ran, a field was set or a method was
    // called.
    Console.WriteLine(Status());
}

static object Call(string name, string[] args)
{
    string[] parts = name.Split('.');
    // The part before the dot is looked up as a type name in the assembly that holds GameManager.
    Type type = typeof(GameManager).Assembly.GetType(parts[0]);
    // FlattenHierarchy lets an Instance property inherited from a generic singleton base be found;
    // a type with none gives a null target, which fits only static members.
    object instance = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null);
    // A public field of that name wins over methods: it is set from the first argument and null is
    // returned, so no "->" line prints.
    if (type.GetField(parts[1]) is FieldInfo field)
    {
        field.SetValue(instance, Convert(args[0], field.FieldType));
        return null;
    }
    // The first public method of that name that can take this many arguments is used: its required
    // parameters must not outnumber them and its total must not be fewer; e.g. (string, int = -1,
    // float = 0) takes one to three.
    MethodInfo method = type.GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && args.Length <= m.GetParameters().Length);
    // Missing trailing arguments fall back to each parameter's declared default.
    object[] values = method.GetParameters().Select((p, i) => i >= args.Length ? p.DefaultValue : Convert(args[i], p.ParameterType)).ToArray();
    // A void method returns null, so no result line prints.
    return method.Invoke(instance, values);
}

static object Convert(string arg, Type type)
{
    // Invariant culture makes "1.5" parse as one and a half whatever the system locale.
    if (type != typeof(Vector3))
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    // A vector is typed as three comma-separated numbers with no spaces, e.g. "0,2.5,-1", because
    // spaces split arguments.
    float[] xyz = arg.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
    return new Vector3(xyz[0], xyz[1], xyz[2]);
}

string Status()
{
    GameData data = GameData.Instance;
    Transform tower = manager.containFloor.transform;
    // The top part is the last child of the tower container.
    string parts = tower.childCount == 0 ? "" : ": " + string.Join(" ", tower.Cast<Transform>().Select(part => part.name)) +
        ", top part at " + Format(tower.GetChild(tower.childCount - 1).position.y);
    GameObject hero = Modules.myHeroNow;
    // Only exceptions are noted: "kinematic" when the Rigidbody is kinematic, and "abilities off"
    // when JumpAbility is disabled.
    string body = hero == null ? "" : (hero.GetComponent<Rigidbody>().isKinematic ? " kinematic" : "") + (hero.GetComponent<JumpAbility>().enabled ? "" : ", abilities off");
    UnityInputManager input = Modules.inputManager;
    string effects = string.Join(", ", Scene.Effects(manager).Select(effect => effect.name + " at " + Format(effect.transform.position)));
    // Menu music is reported when both sources are active.
    string music = manager.audioMenu.gameObject.activeSelf ? "menu" : manager.audioPlay.gameObject.activeSelf ? "play " + manager.audioPlay.clip.name : "none";
    return $"level {data.LevelSelected} (unlocked {data.MaxLevelUnlock}), coins {data.Coin}, hero {data.HeroSelected} (unlocked {string.Join(";", data.HeroUnlockList)}), height {Format(data.Height)}\n" +
        $"  tower {tower.childCount} parts{parts}\n" +
        $"  hero {(hero == null ? "none" : hero.name + " at " + Format(hero.transform.position) + body)}, camera at height {Format(manager.containCamera.transform.position.y)}\n" +
        $"  scene {manager.aniScene.state ?? "-"}, terrain {manager.listFloors.Find(style => style.terrain.gameObject.activeSelf)?.terrain.name}, music {music}, loading panel {OnOff(UILoadLevel.Instance.panel)}, gameplay panel {OnOff(UIGamePlay.Instance.panel)}, " +
        $"last sound {AudioSource.lastPlayed?.clip?.name ?? "-"}, coin effect \"{manager.effectBonus.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text}\"\n" +
        $"  controls {(Modules.lockControll ? "locked" : "free")}, game over {(Modules.gameOver ? "yes" : "no")}, input move {(input == null ? "-" : Format(input.Move.x) + "," + Format(input.Move.y) + (input.jumpButton.isPressed ? " jump pressed" : ""))}, " +
        $"tower colliders {(manager.containFloor.GetComponentsInChildren<Collider>().All(collider => collider.enabled) ? "on" : "off")}, fail check at height {Format(manager.checkFail.transform.position.y)}, " +
        $"roof sound {OnOff(manager.audioRoof.gameObject)}, particles playing {manager.particleUnlock.Count(particle => particle.isPlaying)}, effects {(effects == "" ? "-" : effects)}";
}

static string Format(object value)
{
    // Numbers show at most two decimals in invariant culture, e.g. 3.14159 prints "3.14" and 2.0
    // prints "2"; a vector formats each axis that way.
    return value is Vector3 v ? $"({Format(v.x)}, {Format(v.y)}, {Format(v.z)})" : string.Format(CultureInfo.InvariantCulture, "{0:0.##}", value);
}

static string OnOff(GameObject obj)
{
    // Reads activeSelf, so a panel reads on even under an inactive parent.
    return obj.activeSelf ? "on" : "off";
}
