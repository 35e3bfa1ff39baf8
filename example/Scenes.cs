using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's five scenes in code, as the editor's scene files would hold them: names as the
/// scripts look them up, serialized fields set, events wired.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.scenes["StageSelectScene"] = StageSelect;
        Engine.scenes["TutorialScene"] = Tutorial;
        Engine.scenes["Stage1"] = Stage1;
        Engine.scenes["ResultScene"] = Result;
        Engine.scenes["DropdownSample"] = Dropdown;
    }

    static void StageSelect()
    {
        GameObject toggle_obj = Obj("UseCameraToggle");
        Toggle toggle = toggle_obj.AddComponent<Toggle>();
        toggle.isOn = true;
        ToggleScript toggle_script = toggle_obj.AddComponent<ToggleScript>();
        toggle_script.isActive = true;
        toggle.onValueChanged.AddListener(on => toggle_script.OnPointerClick());
        Add<StageSelectButton>(Button("Stage1Button"), "toggle_use_cam", toggle_obj);
        Add<SceneLoader>(Button("TutorialButton"), "stage_name", "TutorialScene", "toggle_use_cam", toggle);
        GameObject volume = Obj("VolumeSlider");
        Slider slider = volume.AddComponent<Slider>();
        VolumeSlider volume_slider = volume.AddComponent<VolumeSlider>();
        slider.onValueChanged.AddListener(value => volume_slider.ChangeVolume());
        GameObject quit = Button("QuitButton");
        quit.GetComponent<Button>().onClick.AddListener(quit.AddComponent<QuitGameButton>().OnClickExit);
        RoutePt();
        Add<BackGroundBirds>(Obj("BackGroundBirds"), "generate_obstacles", new[] { Prefabs.bird });
    }

    static void Tutorial()
    {
        ShareInformation share = Obj("ShareInformation").AddComponent<ShareInformation>();
        GameObject blaze = Blaze();
        GameObject player = Obj("Player");
        player.tag = "Player";
        player.AddComponent<CircleCollider2D>();
        Add<PlayerMove>(player, "Blaze", blaze);
        Add<BarMove>(Obj("Bar"), "Blaze", blaze);
        Add<HeadMove>(Obj("Nose"), "Blaze", blaze, "num_point", 2);
        CameraShow(blaze);
        FaceLandMarkDetector landmark = Add<FaceLandMarkDetector>(Obj("LandMark"), "ImageProcessingShader", new ComputeShader());
        landmark.d = FaceModel.LandMarks();
        landmark.i = new RenderTexture(192, 192, 0);
        GameObject route = RoutePt();
        Add<ObstacleGenerator>(Obj("ObstacleGenerator"), "RoutPtManager", route);
        foreach (Vector2 p in new[] { new Vector2(-3, 0), new Vector2(0, 3), new Vector2(3, 0) })
        {
            GameObject checker = Obj("MoveChecker", p.x, p.y);
            checker.AddComponent<CircleCollider2D>();
            checker.AddComponent<MoveCheckerHitDetector>();
        }
        Add<MoveStageSelectButton>(Button("BackButton"), "stage_name", "StageSelectScene", "share_information", share);
    }

    static void Stage1()
    {
        GameObject blaze = Blaze();
        GameObject player = Obj("Player");
        player.tag = "Player";
        Bars(player, "HPBar", "hp_bar");
        AudioSource damage = Obj("DamageSound", parent: player).AddComponent<AudioSource>();
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<SpriteRenderer>();
        CameraShow camera_show = CameraShow(blaze);
        Add<PlayerMove>(player, "Blaze", blaze);
        Add<HitDetector>(player, "damage_sound", damage);
        Add<PlayerHP>(player, "camera_show_obj", camera_show.gameObject);
        RoutePt();
        GameObject count = Obj("CountUI");
        GameObject wave_manager = Obj("WaveManager");
        Add<WaveManager>(wave_manager, "waves", new List<BaseWave>(Prefabs.waves), "camera_show_obj", camera_show.gameObject);
        wave_manager.SetActive(false);
        Add<CountUIManager>(count, "player", player, "count_text", count.AddComponent<TextMeshProUGUI>(), "wave_manager", wave_manager);
        Add<MoveStageSelectButton>(Button("BackButton"), "stage_name", "StageSelectScene", "cam_show", camera_show);
    }

    static void Result()
    {
        GameObject manager = Obj("ResultManager");
        Text text = Obj("ResultText").AddComponent<Text>();
        Obj("FailSound").AddComponent<AudioSource>();
        Obj("ClearSound").AddComponent<AudioSource>();
        GameObject retry = Button("RetryButton");
        MoveStageSelectButton back = Add<MoveStageSelectButton>(Button("BackButton"), "stage_name", "StageSelectScene");
        retry.AddComponent<RetryButton>().result = Add<Result>(manager, "result_text", text, "move_stage_select_button", back);
    }

    static void Dropdown()
    {
        TMP_Dropdown plain = Obj("Dropdown").AddComponent<TMP_Dropdown>();
        TMP_Dropdown placeholder = Obj("PlaceholderDropdown").AddComponent<TMP_Dropdown>();
        placeholder.value = -1;
        TextMeshProUGUI text = Obj("Text").AddComponent<TextMeshProUGUI>();
        GameObject button = Button("Button");
        DropdownSample sample = Add<DropdownSample>(button, "text", text, "dropdownWithoutPlaceholder", plain, "dropdownWithPlaceholder", placeholder);
        button.GetComponent<Button>().onClick.AddListener(sample.OnButtonClick);
    }

    static GameObject Blaze()
    {
        GameObject blaze = Obj("Blaze");
        Add<BlazeFace>(blaze, "ImageProcessingShader", new ComputeShader()).d = FaceModel.Blaze();
        return blaze;
    }

    static CameraShow CameraShow(GameObject blaze)
    {
        GameObject go = Obj("CameraShow");
        go.AddComponent<RawImage>();
        return Add<CameraShow>(go, "Blaze", blaze);
    }

    // Rows 0 and 1: the left and right edges; 2 and 3: the top and bottom; 4: the centre.
    static GameObject RoutePt()
    {
        GameObject route = Obj("RoutePt");
        RoutPtManager manager = route.AddComponent<RoutPtManager>();
        foreach (System.Func<int, Vector2> row in new System.Func<int, Vector2>[]
                 { i => new Vector2(-8, i - 4), i => new Vector2(8, i - 4), i => new Vector2(i - 4, 8), i => new Vector2(i - 4, -8) })
        {
            var points = new GameObject[9];
            for (int i = 0; i < 9; i++) points[i] = Obj("Pt" + manager.route_pt.Count + "_" + i, row(i).x, row(i).y, parent: route);
            manager.route_pt.Add(new RoutPtManager.PointsList { point_list = points });
        }
        manager.route_pt.Add(new RoutPtManager.PointsList { point_list = new[] { Obj("Pt4_0", parent: route) } });
        return route;
    }

    static GameObject Button(string name)
    {
        GameObject go = Obj(name);
        go.AddComponent<Button>();
        return go;
    }

    public static void Bars(GameObject owner, string name, string tag)
    {
        for (int i = 0; i < 3; i++) Obj(name + i, i - 1, 1, parent: owner).tag = tag;
    }

    public static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    /// <summary>Adds a component and sets its serialized fields from name and value pairs.</summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) component.Set((string)fields[i], fields[i + 1]);
        return component;
    }
}
