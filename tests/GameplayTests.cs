using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GameplayTests
{
    [Fact]
    public void Waves_run_in_order_and_the_last_one_clears_the_stage()
    {
        Start("Stage1");
        FaceAt(0, 0);
        Do("wait 4.5");
        FaceAt(-5, -5);
        var seen = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 400 && Find("BossBarWave") == null; i++)
        {
            string wave = Engine.roots.Select(go => go.name).FirstOrDefault(name => name.EndsWith("Wave"));
            if (wave != null && !seen.Contains(wave)) seen.Add(wave);
            Do("wait 1");
        }
        Assert.Equal(new[] { "RandomWave", "LongSquaresWave", "GateSquaresWave", "WaveSquareWave", "EventObjectsWave" }, seen);
        Do("wait 1");
        BeatBoss();
        Do("wait 31");
        Assert.Equal("Clear Stage1!!", Find("ResultText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(1, Count("sound ClearSound"));
    }

    [Fact]
    public void Boss_loses_a_bar_per_open_core_touch_and_is_gone_at_none()
    {
        Wave(5);
        Do("wait 0.2");
        Assert.Single(GameObject.FindGameObjectsWithTag("Defender"));
        BeatBoss();
        Assert.Null(Find("BossBar"));
        Assert.Equal(2, Count("sound BossDamageSound"));
    }
}
