using TMPro;
using UnityEngine;

/// <summary>
/// The game's prefabs, plain and without art: assets outside every scene, built once.
/// </summary>
public static class Prefabs
{
    public static GameObject effect, bird, square, chaser, tracker, long_square, gate, wave_square;
    public static GameObject stop_eventer, event_move_square, move_defender, stop_defender, boss;
    public static BaseWave[] waves;

    public static void Build()
    {
        if (effect != null) return;
        effect = Asset("Effect");
        Scenes.Add<SoundEffectPlayer>(effect, "start_sound", effect.AddComponent<AudioSource>());
        effect.AddComponent<EffectManager>();
        bird = Asset("Bird");
        bird.AddComponent<ObstacleMove>();
        square = Obstacle("Square");
        square.AddComponent<ObstacleMove>();
        chaser = Obstacle("Chaser");
        chaser.AddComponent<ObstacleChasingMove>();
        tracker = Obstacle("Tracker");
        tracker.AddComponent<ObstacleTrackingMove>();
        long_square = Obstacle("LongSquare");
        Scenes.Add<ObstacleRotateMove>(long_square, "end_effect", effect);

        // The gate's two squares circle its centre on opposite sides.
        gate = Asset("GateSquares");
        gate.AddComponent<ObstacleMove>();
        Obstacle("GateSquare", gate).AddComponent<ObstacleCircularMove>();
        ObstacleCircularMove other = Obstacle("GateSquare", gate).AddComponent<ObstacleCircularMove>();
        other.circle_x_radius = other.circle_y_radius = -1.5f;
        wave_square = Asset("WaveSquares");
        wave_square.AddComponent<ObstacleMove>();
        Obstacle("WaveSquare", wave_square).AddComponent<ObstacleWaveMove>();

        stop_eventer = Eventer("StopEventer", tracker);
        event_move_square = Eventer("EventMoveSquare", chaser);
        Resources.assets["Prefabs/ObstacleObject/EventMoveSquare"] = event_move_square;

        move_defender = Defender("MoveDefender");
        move_defender.AddComponent<ObstacleRoundTripMove>();
        stop_defender = Defender("StopDefender");
        boss = Boss();

        waves = new BaseWave[]
        {
            Scenes.Add<RandomWave>(Asset("RandomWave"), "generate_obstacles", new[] { square, chaser, tracker }),
            Scenes.Add<LongSquaresWave>(Asset("LongSquaresWave"), "long_squares_obstacle", long_square),
            Scenes.Add<GateSquaresWave>(Asset("GateSquaresWave"), "gate_squares_obstacle", gate),
            Scenes.Add<WaveSquareWave>(Asset("WaveSquareWave"), "wave_squares_obstacle", wave_square),
            Scenes.Add<EventObjectsWave>(Asset("EventObjectsWave"), "stop_eventer", stop_eventer),
            Scenes.Add<BossBarWave>(Asset("BossBarWave"), "boss_bar", boss)
        };
    }

    // The boss's core: hp bars, the protection with its bars, two arms that hurt the player.
    static GameObject Boss()
    {
        GameObject core = Asset("BossBar");
        core.AddComponent<CircleCollider2D>();
        core.AddComponent<SpriteRenderer>();
        core.AddComponent<BossBarMove>();
        Scenes.Bars(core, "HPBar", "hp_bar");
        GameObject protection = Scenes.Obj("CoreProtection", parent: core);
        protection.AddComponent<DefenderCounter>();
        protection.AddComponent<ProtectorCounter>();
        Scenes.Bars(protection, "ProtectBar", "protect_bar");
        Obstacle("Arm", core, 0, 2);
        Obstacle("Arm", core, 0, -2);
        AudioSource damage = Scenes.Obj("BossDamageSound", parent: core).AddComponent<AudioSource>();
        Scenes.Add<BossBarHitDetector>(core, "MoveDefender", move_defender, "StopDefender", stop_defender,
                                       "core_protection", protection, "damage_sound", damage);
        return core;
    }

    static GameObject Asset(string name) => Engine.Prefab(new GameObject(name));

    static GameObject Obstacle(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject go = parent == null ? Asset(name) : Scenes.Obj(name, x, y, parent: parent);
        go.tag = "Obstacle";
        go.AddComponent<CircleCollider2D>();
        return go;
    }

    static GameObject Eventer(string name, GameObject obstacle)
    {
        GameObject go = Asset(name);
        go.tag = "Eventer";
        Scenes.Add<ObstacleEventCount>(go, "count_text", go.AddComponent<TextMeshProUGUI>(),
                                       "generate_obstacle", obstacle, "event_effect", effect);
        return go;
    }

    static GameObject Defender(string name)
    {
        GameObject go = Asset(name);
        go.tag = "Defender";
        go.AddComponent<CircleCollider2D>();
        Scenes.Add<ObstacleHitDetector>(go, "destroy_effect", effect);
        return go;
    }
}
