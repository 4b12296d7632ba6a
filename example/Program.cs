// Örnek ev sahibi: Unity oynatıcısının işini yapar. Üç sahneyi kodla kurar (motor sahneleri yazılmadı),
// ilk argümandaki sahneyi başlatır, standart girdiden komutları okuyup kareleri çalıştırır.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Invariant culture makes the number parsing in the mouse and wait commands, and every number Show
// prints, use '.' as the decimal separator on any machine.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
// Builders are registered before LoadScene because it looks the name up; an unregistered first
// argument only logs an error and builds nothing.
Host.RegisterScene("MainMenu", BuildMainMenu);
Host.RegisterScene("Game", BuildGame);
Host.RegisterScene("DropdownSample", BuildDropdownSample);
bool quit = false;
// Application.Quit saves preferences, then raises quitting; the flag ends the command loop and any
// running wait.
Application.quitting += () => quit = true;
SceneManager.LoadScene(args.Length > 0 ? args[0] : "MainMenu");
// LoadScene only queues the load, so this frame builds the scene and sends Awake, OnEnable, Start
// and Update before any command is read.
Host.RunFrame(FrameLength());

string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    // Only the first space splits, so "click GoToScene Game" gives rest "GoToScene Game", which is
    // the full button name; a blank line gives command "" and does nothing.
    string[] words = line.Trim().Split(' ', 2);
    string rest = words.Length > 1 ? words[1] : "";
    try
    {
        switch (words[0])
        {
            case "click":
                Active<Button>(rest).onClick.Invoke();
                break;
            case "type":
                string[] field = rest.Split(' ', 2);
                TMP_InputField input = Active<TMP_InputField>(field[0]);
                // Only the field name is split off, so "type loginUsernameInput a b" sets the text
                // "a b"; onEndEdit is raised by hand because assigning text raises nothing.
                input.text = field.Length > 1 ? field[1] : "";
                input.onEndEdit.Invoke(input.text);
                break;
            case "select":
                string[] choice = rest.Split(' ');
                // The value setter clamps to -1..option count-1 and raises onValueChanged only on
                // change, so 9 with three options sets 2; a missing index throws and is logged
                // below.
                Active<TMP_Dropdown>(choice[0]).value = int.Parse(choice[1]);
                break;
            case "key":
                // Press keeps the key held and down for this one frame only; EndFrame clears it
                // afterwards.
                Host.Press(Enum.Parse<KeyCode>(rest));
                Host.RunFrame(FrameLength());
                break;
            case "hold":
                Host.Hold(Enum.Parse<KeyCode>(rest));
                break;
            case "release":
                Host.Release(Enum.Parse<KeyCode>(rest));
                break;
            case "mouse":
                string[] move = rest.Split(' ');
                Host.MoveMouse(float.Parse(move[0]), float.Parse(move[1]));
                Host.RunFrame(FrameLength());
                break;
            case "wait":
                // Runs frames until their summed length reaches the given seconds, with 1e-6 slack
                // against float rounding in the sum: "wait 0.5" at 30 fps runs 15 frames.
                // FrameLength is re-read each step, so a frame-rate change during the wait changes
                // the step.
                for (double waited = 0; !quit && waited < double.Parse(rest) - 1e-6; waited += FrameLength())
                    Host.RunFrame(FrameLength());
                break;
            case "show":
                Show();
                break;
            case "":
                break;
            default:
                Console.WriteLine("Bilinmeyen komut: " + line);
                break;
        }
    }
    catch (Exception e)
    {
        // A failing command is logged and the loop continues; game methods called through the
        // reflection in Buttons throw TargetInvocationException, so its inner message is shown.
        Debug.LogError((e is TargetInvocationException ? e.InnerException : e).Message + " (" + line + ")");
    }
}

static float FrameLength() => Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f;

// Adı verilen etkin arayüz öğesi
static T Active<T>(string name) where T : Component
{
    // Matches the exact GameObject name among objects active in the hierarchy, taking the first in
    // creation order when names repeat, so elements of inactive panels are not found.
    return Object.FindObjectsOfType<T>(false).FirstOrDefault(c => c.gameObject.name == name)
        ?? throw new KeyNotFoundException("Bulunamadı: " + name);
}

// Çizicinin yerine: her etkin nesne, ebeveyninin altında girintili, gösterdiği yazı, alan, seçim ya da görselle
static void Show()
{
    // Roots are active objects without a parent; Print descends only into children that are active
    // themselves, which under an active parent means active in the hierarchy.
    foreach (GameObject root in Object.FindObjectsOfType<GameObject>(false).Where(go => go.transform.parent == null))
        Print(root, 0);
    string state = $"scene {SceneManager.GetActiveScene().name} | timeScale {Time.timeScale} | cursor {Cursor.lockState} visible {Cursor.visible}"
        + $" | quality {QualitySettings.GetQualityLevel()} | fps {Application.targetFrameRate} | volume {AudioListener.volume}";
    Player player = Object.FindObjectOfType<Player>();
    if (player != null)
        state += $" | player {player.transform.position} height {player.GetComponent<CharacterController>().height:F2}"
            + $" camera {Camera.main.transform.position} look {Camera.main.transform.forward}";
    Console.WriteLine(state);
}

static void Print(GameObject go, int depth)
{
    string shown = new string(' ', depth * 2) + go.name;
    TMP_Text text = go.GetComponent<TMP_Text>();
    if (text != null)
        shown += " \"" + text.text.Replace("\n", "\\n") + "\"" + (text.color.r < 1f ? $" color {text.color.r}" : "");
    if (go.GetComponent<TMP_InputField>() is TMP_InputField input)
        shown += " [" + input.text + "]";
    if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
        shown += " = " + dropdown.value;
    if (go.GetComponent<Image>() is Image image && image.enabled)
        shown += " <" + image.sprite?.name + ">";
    Console.WriteLine(shown);
    foreach (Transform child in go.transform)
        if (child.gameObject.activeSelf) Print(child.gameObject, depth + 1);
}

// Inside a scene builder the engine's building flag holds back Awake and OnEnable, so SetActive
// here only sets the flag; the messages follow once the builder returns.
static GameObject Make(string name, GameObject parent, bool active = true)
{
    GameObject go = new GameObject(name);
    if (parent != null) go.transform.SetParent(parent.transform);
    go.SetActive(active);
    return go;
}

static T Add<T>(string name, GameObject parent) where T : Component => Make(name, parent).AddComponent<T>();

// Her düğme tıklandığında çağırdığı metodun adını taşır, argüman adın içindedir ("GoToScene Game")
static void Buttons(GameObject panel, object target, params string[] names)
{
    foreach (string name in names)
    {
        Button button = Add<Button>(name, panel);
        // The first word names a public method of target and later words become its string
        // arguments: "StartKeyAssignment Forward" calls StartKeyAssignment("Forward"), while the
        // button keeps the whole string as its name.
        string[] call = name.Split(' ');
        MethodInfo method = target?.GetType().GetMethod(call[0]);
        // With a null target or no such public method the button still exists but does nothing
        // when clicked.
        if (method != null) button.onClick.AddListener(() => method.Invoke(target, call.Skip(1).ToArray()));
    }
}

// Sahne dosyasının yaptığı gibi: betiğin okuduğu her alana aynı adlı nesneyi ya da bileşenini bağlar
static void Wire(MonoBehaviour target, GameObject scope)
{
    foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
    {
        if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
        // Inactive objects count and the first match in creation order wins: Wire(menu, canvas)
        // sees two notificationText objects and binds the one under Menu_Notification, made first;
        // Wire(questPage, quests) sees only the one under menuNotifying.
        GameObject found = Object.FindObjectsOfType<GameObject>(true).FirstOrDefault(go => go.name == field.Name && Under(go, scope));
        // Component fields get the found object's first component of that type, or null; Sprite
        // and AudioClip fields get a new object named after the field without any search. Arrays
        // and unmatched fields keep their value.
        if (field.FieldType == typeof(GameObject) && found != null)
            field.SetValue(target, found);
        else if (typeof(Component).IsAssignableFrom(field.FieldType) && found != null)
            field.SetValue(target, found.GetComponent(field.FieldType));
        else if (field.FieldType == typeof(Sprite))
            field.SetValue(target, new Sprite { name = field.Name });
        else if (field.FieldType == typeof(AudioClip))
            field.SetValue(target, new AudioClip { name = field.Name });
    }
}

static bool Under(GameObject go, GameObject scope)
{
    for (Transform t = go.transform; t != null; t = t.parent)
        if (scope == null || t.gameObject == scope) return true;
    return false;
}

static void NameText(GameObject parent)
{
    Add<TextMeshProUGUI>("Name", parent).gameObject.tag = "Name";
}

static TMP_Dropdown Dropdown(string name, GameObject parent, params string[] options)
{
    TMP_Dropdown dropdown = Add<TMP_Dropdown>(name, parent);
    // RefreshShownValue writes the option at index 0 into this caption, or "" when there are no
    // options, as for qualityDropdown.
    dropdown.captionText = Add<TextMeshProUGUI>("captionText", dropdown.gameObject);
    dropdown.AddOptions(options.ToList());
    dropdown.RefreshShownValue();
    return dropdown;
}

static void BuildMainMenu()
{
    GameObject canvas = Make("Canvas", null);
    MenuManager menu = Add<MenuManager>("MenuManager", null);
    SettingsManager settings = Add<SettingsManager>("SettingsManager", null);
    GameObject Panel(string name) => Make(name, canvas, false);

    GameObject login = Panel("Menu_LoginPlayer");
    Add<TMP_InputField>("loginUsernameInput", login);
    Add<TMP_InputField>("loginPasswordInput", login);
    Buttons(login, menu, "OnClick_Login", "OnClick_OpenRegister");
    GameObject register = Panel("Menu_RegisterPlayer");
    foreach (string name in new[] { "registerUsernameInput", "registerEmailInput", "registerPasswordInput" })
        Add<TMP_InputField>(name, register);
    Buttons(register, menu, "OnClick_Register", "OnClick_OpenLogin");
    Add<TextMeshProUGUI>("loadingPercentText", Panel("Menu_LoadingScreen"));
    NameText(Panel("Menu_LandingPage"));
    GameObject main = Panel("Menu_MainMenu");
    NameText(main);
    Buttons(main, menu, "OpenExperiments", "OpenOpenWorld", "OpenFlatLaboratory", "OpenMultiplayer", "OpenQuests",
        "OpenHowToPlay", "OpenSettings", "OpenQuitConfirmation");
    Buttons(Panel("Menu_Multiplayer"), menu, "BackToMainMenu");
    Buttons(Panel("Menu_HowToPlay"), menu, "CloseOpenHowToPlay");
    Buttons(Panel("Menu_FlatLaboratory"), menu, "DuzLaboratuvariCokYakinda", "BackToMainMenu");
    Buttons(Panel("Menu_OpenWorld"), menu, "GoToScene Game", "AcikDunyaLaboratuvariCokYakinda", "BackToMainMenu");
    // The pages share button names; click looks only at active objects, so it reaches the button
    // on the active page, or the first page's if several are active.
    GameObject[] pages = new GameObject[3];
    for (int i = 0; i < pages.Length; i++)
    {
        pages[i] = Panel("Menu_Experiments" + (i + 1));
        Buttons(pages[i], menu, "DeneyCokYakinda", "PreviousExperimentPage", "NextExperimentPage", "BackToMainMenu");
    }
    Buttons(Panel("Menu_QuitConfirmation"), menu, "CancelQuit", "OnClick_DirectQuit", "OnClick_LogoutAndQuit");
    Add<TextMeshProUGUI>("notificationText", Panel("Menu_Notification"));

    GameObject quests = Panel("Menu_Quests");
    // The arrays are filled by index here because every row's children share the names title,
    // description and status, and Wire fills no arrays.
    QuestPageManager questPage = quests.AddComponent<QuestPageManager>();
    Add<TextMeshProUGUI>("pageIndicatorText", quests);
    questPage.questTitleTexts = new TMP_Text[8];
    questPage.questDescTexts = new TMP_Text[8];
    questPage.questStatusImages = new Image[8];
    for (int i = 0; i < 8; i++)
    {
        GameObject row = Make("Quest" + (i + 1), quests);
        questPage.questTitleTexts[i] = Add<TextMeshProUGUI>("title", row);
        questPage.questDescTexts[i] = Add<TextMeshProUGUI>("description", row);
        questPage.questStatusImages[i] = Add<Image>("status", row);
    }
    Buttons(quests, questPage, "PreviousPage", "NextPage");
    Buttons(quests, menu, "BackToMainMenu");
    Add<TextMeshProUGUI>("notificationText", Make("menuNotifying", quests, false));

    GameObject settingsPanel = Panel("Menu_Settings");
    Dropdown("qualityDropdown", settingsPanel);
    Add<TMP_InputField>("fpsLimitInput", settingsPanel);
    foreach (string name in new[] { "bgMusic", "clickSound", "gameSounds", "systemNotifications", "tipNotifications", "questNotifications" })
        Add<Image>(name + "Icon", Add<Button>(name + "Button", settingsPanel).gameObject);
    string[] controls = { "Forward", "Backward", "Left", "Right", "Jump", "Crouch" };
    foreach (string control in controls)
        Add<TMP_InputField>(control.ToLowerInvariant() + "KeyText", settingsPanel);
    Buttons(settingsPanel, settings, controls.Select(control => "StartKeyAssignment " + control).ToArray());
    GameObject keyPanel = Make("keyAssignmentPanel", settingsPanel, false);
    Add<TextMeshProUGUI>("keyAssignmentInfoText", keyPanel);
    Buttons(keyPanel, settings, "CancelKeyAssignment");
    Buttons(settingsPanel, settings, "SaveAllSettings", "ResetToDefaults");
    Buttons(settingsPanel, menu, "CloseOpenSettings");

    Make("backgroundMusicObject", null);
    // A null scope searches the whole scene; AudioClip fields get clips named after the field, and
    // that name is what PlayOneShot prints.
    Wire(Add<UIAudioManager>("uiAudioManagerObject", null), null);
    // Wiring follows the building so that every object exists, and still precedes Awake, which the
    // engine sends only after this builder returns.
    Wire(menu, canvas);
    menu.experimentPages = pages;
    menu.QuestPageManager = questPage;
    Wire(questPage, quests);
    Wire(settings, null);
}

static void BuildGame()
{
    GameObject canvas = Make("Canvas", null);
    PauseMenuManager pause = Add<PauseMenuManager>("PauseMenuManager", null);
    Buttons(Make("pauseMenu", canvas, false), pause, "ResumeGame", "OpenSettings", "OpenHowToPlay", "SaveGame", "SaveAndExit");
    Buttons(Make("settingsPanel", canvas, false), pause, "CloseSubPanels");
    Buttons(Make("howToPlayPanel", canvas, false), pause, "CloseSubPanels");
    Make("crosshair", canvas);
    Wire(pause, canvas);

    Player player = Add<Player>("Player", null);
    player.transform.localPosition = new Vector3(0f, 1f, 0f);
    Camera camera = Add<Camera>("Main Camera", player.gameObject);
    camera.gameObject.tag = "MainCamera";
    // The camera's world position is (0,1,0) + (0,0.6,0) = (0,1.6,0) while the player is
    // unrotated.
    camera.transform.localPosition = new Vector3(0f, 0.6f, 0f);
}

static void BuildDropdownSample()
{
    GameObject canvas = Make("Canvas", null);
    DropdownSample sample = Add<DropdownSample>("DropdownSample", canvas);
    Add<TextMeshProUGUI>("text", canvas);
    Dropdown("dropdownWithoutPlaceholder", canvas, "Kırmızı", "Yeşil", "Mavi");
    // -1 means no selection: the caption is cleared and no onValueChanged is raised.
    Dropdown("dropdownWithPlaceholder", canvas, "Bir", "İki", "Üç").SetValueWithoutNotify(-1);
    Buttons(canvas, sample, "OnButtonClick");
    Wire(sample, canvas);
}
