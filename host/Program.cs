using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. Builds each scene's objects as the scripts look them up and
/// runs frames on typed commands, one a line.
/// </summary>
public static class Program
{
    const float FrameLength = 1f / 60f;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        string line;
        while (!Application.isQuit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Start(int scene)
    {
        Engine.sceneBuilder = Build;
        Engine.Start(scene);
        Engine.Frame(FrameLength);
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    return;
                case "wait":
                    for (var n = Math.Round((float)Value(words[1], typeof(float)) / FrameLength); n > 0 && !Application.isQuit; n--)
                    {
                        Engine.Frame(FrameLength);
                    }
                    return;
                case "key":
                    Input.Press(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "mouse":
                    Input.mousePosition = new Vector3((float)Value(words[1], typeof(float)), (float)Value(words[2], typeof(float)), 0);
                    return;
                case "call":
                    Call(words[1], words.ElementAtOrDefault(2));
                    break;
                case "set":
                    var field = Member(words[1], (type, name) => type.GetField(name), out var target);
                    field.SetValue(target, Value(words[2], field.FieldType));
                    return;
                case "show":
                    Show();
                    return;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
            Engine.Frame(FrameLength);
        }
        catch (Exception e)
        {
            Console.WriteLine("Can't: " + ((e as TargetInvocationException)?.InnerException ?? e).Message);
        }
    }

    /// <summary>
    /// What a button's OnClick does: calls the method; an IEnumerator that it returns runs as a coroutine.
    /// </summary>
    static void Call(string typeAndMethod, string argument)
    {
        var method = Member(typeAndMethod, (type, name) => type.GetMethod(name), out var target);
        var parameters = method.GetParameters().Select(p => Value(argument, p.ParameterType)).ToArray();
        if (method.Invoke(target, parameters) is IEnumerator routine)
        {
            ((MonoBehaviour)target).StartCoroutine(routine);
        }
    }

    /// <summary>
    /// TYPE.NAME: a static member, or one of the first active component of TYPE.
    /// </summary>
    static T Member<T>(string typeAndName, Func<Type, string, T> find, out object target) where T : MemberInfo
    {
        var parts = typeAndName.Split('.');
        var type = typeof(DataManager).Assembly.GetType(parts[0]) ?? throw new ArgumentException("unknown type " + parts[0]);
        var member = find(type, parts[1]) ?? throw new ArgumentException("unknown member " + typeAndName);
        var isStatic = member is FieldInfo field ? field.IsStatic : ((MethodInfo)(MemberInfo)member).IsStatic;
        target = isStatic ? null : Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(type.IsInstanceOfType)
            ?? throw new ArgumentException("no active " + parts[0]);
        return member;
    }

    static object Value(string text, Type type)
    {
        return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Show()
    {
        Console.WriteLine("scene " + Engine.scene + " timeScale " + Time.timeScale);
        foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
        {
            Console.WriteLine(g.name + string.Concat(g.GetComponents<Component>().Select(Describe)));
        }
    }

    static string Describe(Component c)
    {
        return State(c) + (c is Behaviour b && !b.enabled ? " disabled" : "");
    }

    static string State(Component c)
    {
        switch (c)
        {
            case Transform t:
                return t.position.x == 0 && t.position.y == 0 && t.position.z == 0 ? "" : " at " + t.position;
            case Text t:
                return " Text \"" + t.text + "\" alpha " + t.color.a.ToString("0.##");
            case Image i:
                return " Image " + (i.sprite?.name ?? "-") + " alpha " + i.color.a.ToString("0.##");
            case Slider s:
                return " Slider " + s.value.ToString("0.##");
            case AudioSource a:
                return (a.isPlaying ? " playing" : " stopped") + " volume " + a.volume;
            case Animator a:
                return " Animator speed " + a.speed + " trigger " + (a.lastTrigger ?? "-");
        }
        return "";
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        var g = new GameObject(name);
        if (parent != null)
        {
            g.transform.SetParent(parent.transform);
        }
        return g;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Builds scene n's objects and sets what the inspector would set; sprites are blank placeholders.
    /// </summary>
    public static void Build(int n)
    {
        switch (n)
        {
            case 0:
                foreach (var title in new[] { "Title_KOR", "Title_JAP", "Title_CHN", "Title_ENG" })
                {
                    Make(title);
                }
                Add<Text>("Text", Make("ExitPopUp"));
                Add<TouchUI>("Play");
                Add<Image>("Logo").color = new Color(1, 1, 1, 0);
                Add<Image>("Fade").color = new Color(0, 0, 0);
                Add<Image>("Speaker");
                var sound = Add<SoundManager>("SoundManager");
                sound.isTitle = true;
                foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
                {
                    field.SetValue(sound, Add<AudioSource>(field.Name, sound.gameObject));
                }
                var titleManager = Add<TitleManager>("TitleManager");
                titleManager.scarecrow = Add<Animator>("Scarecrow").gameObject;
                titleManager.bestScore = Add<Text>("BestScore");
                titleManager.muteSprite = new Sprite("Mute");
                titleManager.noMuteSprite = new Sprite("NoMute");
                break;
            case 3:
                Make("MainCamera");
                Add<Image>("Fade").color = new Color(0, 0, 0);
                Make("Wind");
                Add<AudioSource>("windSound");
                Add<AudioSource>("birdSound");
                Add<Animator>("Crow1");
                Add<Animator>("Crow2");
                Add<OpeningMnager>("OpeningMnager");
                break;
            case 1:
            case 2:
                Add<Text>("StartCountText");
                var ui = Add<UIManager>("UIManager");
                ui.UIAnimatorTmp = ui.gameObject.AddComponent<Animator>();
                ui.isTutorial = n == 2;
                var gameManager = n == 2 ? Add<GameManager_tutorial>("GameManager") : Add<GameManager>("GameManager");
                gameManager.waterCount = 1;
                gameManager.animationSpeed = 0.5f;
                gameManager.player = Make("Player");
                Add<Text>("Text", Make("ExitPopUp"));
                Add<Text>("Text", Make("AdsPopUp"));
                var gameOver = Add<Image>("gameOverImg");
                gameOver.color = new Color(0, 0, 0, 0);
                Make("Restart", gameOver.gameObject);
                Make("gameOverText");
                var clear = Add<Text>("gameClearText", gameOver.gameObject);
                clear.color.a = 0;
                clear.gameObject.AddComponent<Image>();
                Add<Text>("gameClearBest", gameOver.gameObject).color.a = 0;
                Make("PauseMenu");
                ui.readyUI = Make("ReadyUI");
                ui.speedBar = Add<Slider>("SpeedBar");
                ui.waterBar = Add<Slider>("WaterBar");
                ui.feverText = Add<Text>("FeverText").gameObject;
                ui.scoreText = Add<Text>("ScoreText").gameObject;
                ui.comboText = Add<Text>("ComboText").gameObject;
                ui.transView = Make("TransView");
                ui.homeControl = Make("HomeControl");
                ui.newTreeUI = Add<Image>("NewTreeUI").gameObject;
                ui.newTreeUI.SetActive(false);
                ui.newTreeImg = new[] { new Sprite("Tree0"), new Sprite("Tree1"), new Sprite("Tree2") };
                if (n == 1)
                {
                    Add<TouchUI>("TutorialBtn", ui.readyUI).gameObject.tag = "TutorialBtn";
                }
                else
                {
                    Add<TouchUI>("NextBtn", Make("TutorialImage1")).gameObject.tag = "NextBtn";
                    Add<TouchUI>("BeforeBtn", Make("TutorialImage2")).gameObject.tag = "BeforeBtn";
                }
                break;
        }
    }
}
