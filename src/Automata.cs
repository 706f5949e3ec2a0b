/*
 * Switches a UI between scenes, where each scene is a child object whose camera carries a
 * UICamera. Start finds the scenes, saves each UICamera event mask and turns every camera off,
 * then shows Home. MakeActive turns the target scene on and makes it current, and sends OnLeave to
 * every other visible scene before it is hidden after its tween. ShowPopup layers a popup over the
 * current scene and the Opaque scene. Input is switched on and off by swapping each
 * eventReceiverMask between its saved value and zero. Get finds the component on "/Main" and calls
 * Start, so it works before Unity has run Start.
 */
using UnityEngine;

public class Automata : MonoBehaviour {
  public GameObject prefab_ingame, hud;
  public GameObject ingame, home, popup, quit, pause, shop, endgame, language, scores;
  GameObject opaque;
  public EndGame EndGame;

  public GameObject current;
  public GameObject[] scenes;

  /// <summary>
  /// Parallel to scenes: eventMasks[i] is the mask saved for scenes[i], restored by SetCameraEvent
  /// after it has been zeroed.
  /// </summary>
  LayerMask[] eventMasks;
  bool has_started = false;
  static Automata instance = null;

  void Start () {
    // Get calls Start directly, so Unity's own call may come second; this guard keeps the lookups
    // and camera shutdown from running twice.
    if (has_started)   return;

    hud = SuckLess.FindChild(gameObject, "HUD");
    home = SuckLess.FindChild(gameObject, "Home");
    popup = SuckLess.FindChild(gameObject, "Difficulty");
    opaque = SuckLess.FindChild(gameObject, "Opaque");
    quit = SuckLess.FindChild(gameObject, "Quit");
    pause = SuckLess.FindChild(gameObject, "Pause");
    shop = SuckLess.FindChild(gameObject, "Shop");
    endgame = SuckLess.FindChild(gameObject, "EndGame");
    language = SuckLess.FindChild(gameObject, "Language");
    scores = SuckLess.FindChild(gameObject, "Scores");
    EndGame = SuckLess.Get<EndGame>(endgame);

    //Desactivates all cameras, enables hud and home
    scenes = new GameObject[] {
      null, hud, home, opaque, popup, quit, pause, shop, endgame, language, scores
    };
    // Slot 0 stays null until ResetStage puts the InGame instance there and saves its mask through
    // Set.
    eventMasks = new LayerMask[scenes.Length];

    for (int i = 0; i < eventMasks.Length; i++) {
      GameObject g = scenes[i];

      if (g == null)                               continue;
      GameObject camera_go = SuckLess.FindFirst<UICamera>(g).gameObject;
      eventMasks[i] = SuckLess.Get<UICamera>(camera_go).eventReceiverMask;
      // Only the camera object is turned off; the saved mask is what later restores input.
      SuckLess.Get<Camera>(camera_go).gameObject.active = false;
    }

    MakeActive(home);
    has_started = true;
  }

  /// <summary>
  /// The current scene and Opaque keep their cameras on but get a zero mask, so only the popup
  /// takes input. A name not in scenes does nothing.
  /// </summary>
  public void ShowPopup (string name) {
    D.HidePub();
    GameObject new_popup = FindScene(name);
    if (new_popup == null) return;

    // HUD input is turned off when the popup covers the game or when the shop opens.
    if (current == ingame || new_popup == shop) DesactiveHud();
    //from
    SetCameraEvent(current, false).active = true;
    SetCameraEvent(opaque, false).active = true;
    //to
    SetCameraEvent(new_popup, true).active = true;
    new_popup.SendMessage("OnEnter");
    opaque.SendMessage("OnEnter");
    // Escape now reaches the popup's OnBack handler.
    current = new_popup;
  }

  /// <summary>
  /// Only these five scenes are popups; HUD, Home, Opaque, Language, Scores and InGame are not.
  /// </summary>
  public bool IsPopup (GameObject g) {
    return g == popup ||
    g == quit ||
    g == pause ||
    g == endgame ||
    g == shop;
  }


  void Update () {
    if (Input.GetKeyDown(KeyCode.Escape))
      OnBack();
  }

  /// <summary>
  /// Returns the first scene with this name, or null for an unknown name.
  /// </summary>
  public GameObject FindScene (string name) {
    foreach (GameObject g in scenes) {
      if (g != null && g.name == name) return g;
    }
    return null;
  }

  /// <summary>
  /// A null argument matches the empty slot 0 and returns 0, which is why SetCameraEvent also tests
  /// g for null.
  /// </summary>
  public int FindSceneIndex (GameObject g) {
    int i = 0;
    foreach (GameObject g_i in scenes) {
      if (g_i == g) return i;
      i++;
    }
    return -1;
  }

  //desactive event (and maybe camera) on all MakeActiveExcept scenes
  public void MakeActive (string name) {
    GameObject g_name = FindScene(name);
    if (IsPopup(g_name)) {
      D.Log("MakeActive is a POPUP: " + name);
      ShowPopup(name);
    }

    bool was_active = false;

    // Scenes whose camera is already off are left alone. Visible non-target scenes lose input at
    // once, get OnLeave, and have their UICamera object turned off when their tween ends.
    foreach (GameObject scene in scenes) {
      if (scene != null) {
        bool is_target = (scene.name == name);
        GameObject camera_go = SuckLess.FindWith<Camera>(scene);

        if (is_target) {
          current = scene;
          // A target that was already visible, such as a scene left showing under a popup, gets no
          // second OnEnter.
          was_active = camera_go.active;
          camera_go.active = true;
        }
        else if (camera_go.active) {
          SuckLess.FindFirst<UICamera>(scene).eventReceiverMask = 0;
          scene.SendMessage("OnLeave");
          SuckLess.Add<AfterTween>(scene).run = () => {
            SuckLess.FindWith<UICamera>(scene).active = false; };
        }
      }
    }

    Camera camera = SuckLess.FindFirst<Camera>(current);

    if (!was_active)
      current.SendMessage("OnEnter");
    else
      D.Log("No OnEnter for: " + current);

    // The lambda captures this local copy, so it restores input on this scene even if current
    // changes before the tween ends.
    GameObject me = current;
    SuckLess.Add<AfterTween>(current).run = () => { SetCameraEvent(me, true); };

    // A backdrop still visible from a popup is sent OnLeave and hidden after its tween.
    if (SuckLess.Child(opaque, "Camera").active) {
      opaque.SendMessage("OnLeave");
      SuckLess.Add<AfterTween>(opaque).run = () => {
        SuckLess.Child(opaque, "Camera").active = false; };
    }

    camera.gameObject.active = true;
  }

  //returns the camera of the given scene
  public GameObject SetCameraEvent (GameObject g, bool active) {
    int i = FindSceneIndex(g);
    if (g == null || i < 0) {
      D.Log("SetCameraEvent: null?");
      return null;
    }

    UICamera ui = SuckLess.FindFirst<UICamera>(g);

    // A mask of 0 selects no layers, so the camera receives no events.
    LayerMask l = 0;
    ui.eventReceiverMask = (active ? eventMasks[i] : l);
    return ui.gameObject;
  }

  public void DesactiveHud () {
    SetCameraEvent(hud, false);
  }

  public void ReactiveHud () {
    SetCameraEvent(hud, true);
  }

  /// <summary>
  /// Unlike MakeActive, this leaves current and all other scenes alone. The camera is switched on
  /// and input restored only after the tween.
  /// </summary>
  public void UnsafeMakeActive (GameObject g) {
    g.SendMessage("OnEnter");
    SuckLess.Add<AfterTween>(g).run = () => {
      SetCameraEvent(g, true).active = true; };
  }

  void MakeActive (GameObject scene) {
    MakeActive(scene.name);
  }

  public static void SetStage (string name) {
    D.HidePub();
    Automata.Get().MakeActive(name);
  }

  public static Automata I { get { return Automata.Get(); } }

  /// <summary>
  /// Calls Start on every call; the has_started guard makes every call after the first a no-op.
  /// </summary>
  public static Automata Get () {
    if (instance == null) {
      instance = GameObject.Find("/Main").GetComponent<Automata>();
    }
    instance.Start();
    return instance;
  }

  /// <summary>
  /// Reads the mask from the child named "Camera". A null scene only clears the slot and leaves the
  /// old mask in place.
  /// </summary>
  void Set (int i, GameObject g) {
    scenes[i] = g;
    if (g == null) return;
    eventMasks[i] = SuckLess.Get<UICamera>(g, "Camera").eventReceiverMask;
  }

  /// <summary>
  /// Destroys any previous InGame instance, puts a fresh one from the prefab in slot 0, switches to
  /// it, re-enters the HUD and restarts the global timer.
  /// </summary>
  public void ResetStage (string name) {
    if (scenes[0] != null) {
      GameObject.Destroy(scenes[0]);
      ingame = null;
      scenes[0] = null;
    }

    GameObject new_ingame = GameObject.Instantiate(prefab_ingame);
    Set(0, new_ingame);
    // Must be set before MakeActive, which matches scenes by name, because Instantiate names the
    // copy with a "(Clone)" suffix.
    new_ingame.name = "InGame";
    new_ingame.transform.parent = gameObject.transform;
    MakeActive(new_ingame);
    UnsafeMakeActive(hud);
    new_ingame.SendMessage("OnEnter");
    // Assigned last; Clock.Update does nothing while ingame is null.
    ingame = new_ingame;
    MyTime.timer.Restart();
  }

  /// <summary>
  /// While the flag is set, OnBack ignores Escape.
  /// </summary>
  void MMUSIAListOpen() {
    PluginScript.Instance.hidePub();
    mmusiaIsOpen = true;
  }

  /// <summary>
  /// The PluginScript call is skipped when D.pub_id is -1.
  /// </summary>
  void MMUSIAListClose() {
    if (D.pub_id != -1) PluginScript.Instance.showPub();
    mmusiaIsOpen = false;
  }

  public bool mmusiaIsOpen = false;

  /// <summary>
  /// Reached from Escape in Update; the current scene decides what Back does.
  /// </summary>
  public void OnBack () {
    D.Log("Automata.OnBack: current = " + current);
    if (mmusiaIsOpen) return;
    current.SendMessage("OnBack");
  }

  /// <summary>
  /// Resumes the global timer and the HUD clock, switches to InGame, re-enters the HUD and restores
  /// its input.
  /// </summary>
  public static void BackToGame () {
    MyTime.timer.Continue();
    SetStage("InGame");
    var me = Get();
    me.UnsafeMakeActive(Get().hud);
    SuckLess.FindFirst<Clock>(me.hud).timer.Continue();
    me.ReactiveHud();
    D.ShowPub(0);
  }
}
