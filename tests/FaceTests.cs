/*
 * Drives the face-tracking scripts through Play's script commands and checks what they make of a
 * simulated face. A "face" command takes x, y, width and an optional angle, as the Face built from
 * the same numbers in the landmark test shows. The tests then read BlazeFace's six decoded points,
 * the Player, Bar and Nose transforms, the CameraShow line printed by "show" and the landmark
 * output. Alter wraps the network's output function so that a test can bend one output before
 * later waits read it.
 */
using System.Linq;
using Unity.Barracuda;
using UnityEngine;
using Xunit;
using static Play;

public class FaceTests
{
    /// <summary>
    /// Looks the component up anew on each call, so nothing found in one Start carries over to the
    /// next.
    /// </summary>
    static BlazeFace Blaze() => Find("Blaze").GetComponent<BlazeFace>();

    /// <summary>
    /// Compares only the first six points, to four decimal places; expected must hold at least six.
    /// </summary>
    static void AssertPoints(Vector2[] expected)
    {
        for (int i = 0; i < 6; i++)
        {
            Assert.Equal(expected[i].x, Blaze().x[i], 4);
            Assert.Equal(expected[i].y, Blaze().y[i], 4);
        }
    }

    // Replaces one output of the Blaze network with the values that change gives.
    static void Alter(string output, System.Func<float, float> change)
    {
        // The current function is captured before it is replaced, so Alter calls chain: a later
        // change sees the values that earlier ones already produced.
        NNModel model = Blaze().d;
        System.Func<string, float[]> network = model.network;
        model.network = name => name == output ? network(name).Select(change).ToArray() : network(name);
    }

    [Fact]
    public void BlazeFace_decodes_the_six_points_and_keeps_them_without_a_face()
    {
        Start("TutorialScene", "face 0.3 0.6 0.1 20", "wait 0.1");
        // The face command's face is FaceModel.faces[0]; after "noface" the decoded points must
        // stay exactly as they were.
        Vector2[] points = FaceModel.Points(FaceModel.faces[0]);
        AssertPoints(points);
        Do("noface", "wait 0.5");
        AssertPoints(points);
    }

    [Fact]
    public void Player_follows_the_mirrored_ear_midpoint_at_30_units_a_second_sized_and_tilted()
    {
        Start("TutorialScene", "face 0.3 0.6 0.1", "wait 0.04");
        Transform player = Find("Player").transform;
        // After the first short wait the player is already one unit from the origin; one second
        // later it has settled at (2, 1).
        Assert.Equal(1f, player.position.magnitude, 3);
        Do("wait 1");
        // The bar test puts the same face's midpoint at x = -2, so the player's 2 is its mirror
        // image.
        Assert.Equal(2f, player.position.x, 4);
        Assert.Equal(1f, player.position.y, 4);
        Assert.Equal(1f, player.localScale.x, 4);
        Do("face 0.3 0.6 0.2 30", "wait 0.1");
        // A tilt of 30 shows as 330, that is 360 - 30, because mirroring reverses the turn;
        // doubling the width to 0.2 doubles the scale to 2.
        Assert.Equal(330f, player.eulerAngles.z, 2);
        Assert.Equal(2f, player.localScale.y, 4);
    }

    [Fact]
    public void Bar_sits_on_the_unmirrored_midpoint_as_wide_as_the_ears_and_tilted_with_them()
    {
        Start("TutorialScene", "face 0.3 0.6 0.1 30", "wait 0.1");
        Transform bar = Find("Bar").transform;
        Assert.Equal(-2f, bar.position.x, 4);
        Assert.Equal(1f, bar.position.y, 4);
        Assert.Equal(1f, bar.localScale.x, 4);
        // The bar keeps the face's own 30 and its own side, unlike the player.
        Assert.Equal(30f, bar.eulerAngles.z, 2);
    }

    [Fact]
    public void Nose_follows_point_2_mirrored()
    {
        Start("TutorialScene", "face 0.8 0.3 0.1", "wait 0.1");
        // Face x 0.8 lands at -3, on the left, which is the mirror of point 2.
        Assert.Equal(-3f, Find("Nose").transform.position.x, 4);
        Assert.Equal(-2f, Find("Nose").transform.position.y, 4);
    }

    [Fact]
    public void CameraShow_shows_the_output_texture_only_when_active_before_it_starts()
    {
        Start("Stage1", "wait 0.1");
        // Set after the scene has started, so the printed line still shows no texture.
        Find("CameraShow").GetComponent<CameraShow>().isActive = true;
        Do("wait 0.1", "show");
        Assert.Contains(lines, line => line.EndsWith("CameraShow Untagged (0.00, 0.00) 0.0 (1.00, 1.00) texture none"));
        // The second run reaches Stage1 through the button, and CameraShow then shows a 1080x1080
        // texture.
        Start("StageSelectScene", "click Stage1Button", "wait 0.1", "show");
        Assert.Contains(lines, line => line.EndsWith("CameraShow Untagged (0.00, 0.00) 0.0 (1.00, 1.00) texture 1080x1080"));
    }

    [Fact]
    public void FaceLandMarkDetector_runs_once_at_start_and_keeps_its_output()
    {
        Start("TutorialScene", "face 0.3 0.6 0.1 10", "wait 0.1", "face 0.7 0.4 0.1 10", "wait 0.1");
        Tensor output = Find("LandMark").GetComponent<FaceLandMarkDetector>().output;
        Vector2[] points = FaceModel.Points(new Face { x = 0.3f, y = 0.6f, width = 0.1f, angle = 10 });
        // Output holds x, y pairs per point in a 192 frame with y flipped: index 11 is the y of
        // point 5 (2 × 5 + 1). It must match the first face, at angle 10, not the second, at 0.7,
        // 0.4.
        Assert.Equal(points[0].x * 192, output[0], 3);
        Assert.Equal((1 - points[5].y) * 192, output[11], 3);
        Assert.Equal(1, Count("0"));
    }

    [Fact]
    public void A_score_of_exactly_0_5_is_no_face()
    {
        Start("TutorialScene", "face 0.3 0.6 0.1");
        // Every positive value in both outputs becomes 0, so no face may be found and x[2] stays
        // 0.
        Alter("Identity", v => v > 0 ? 0 : v);
        Alter("Identity_1", v => v > 0 ? 0 : v);
        Do("wait 0.1");
        Assert.Equal(0f, Blaze().x[2]);
        // This wraps the earlier changes, so those zeros in Identity alone become 0.01, just above
        // the threshold, and the face at x 0.3 comes back.
        Alter("Identity", v => v == 0 ? 0.01f : v);
        Do("wait 0.1");
        Assert.Equal(0.3f, Blaze().x[2], 4);
    }

    [Fact]
    public void Faces_overlapping_by_an_IoU_of_0_3_merge_by_score_and_others_are_left_out()
    {
        // Taking each box as a 0.3 square, a shift of 0.15 gives an IoU of 0.045 / 0.135 ≈ 0.33,
        // above 0.3, so the two boxes merge and the nose lands halfway at 0.375. A shift of 0.2
        // gives 0.03 / 0.15 = 0.2, so the second face is left out and the nose stays at 0.3.
        foreach ((float second, float nose) in new[] { (0.45f, 0.375f), (0.5f, 0.3f) })
        {
            Start("TutorialScene");
            FaceModel.faces.Add(new Face { x = 0.3f, y = 0.5f, width = 0.3f });
            FaceModel.faces.Add(new Face { x = second, y = 0.5f, width = 0.3f });
            Do("wait 0.1");
            Assert.Equal(nose, Blaze().x[2], 4);
        }
    }

    [Fact]
    public void Either_grid_alone_decodes_the_face()
    {
        foreach (string silent in new[] { "Identity", "Identity_1" })
        {
            Start("TutorialScene", "face 0.3 0.6 0.1 20");
            // Setting a whole output to -10 silences that grid; the other grid alone must still
            // give all six points.
            Alter(silent, v => -10);
            Do("wait 0.1");
            AssertPoints(FaceModel.Points(FaceModel.faces[0]));
        }
    }
}
