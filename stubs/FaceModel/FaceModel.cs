// A plain stand-in for the face networks and for the camera's view of a face, not the networks.
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Barracuda;
using UnityEngine;

/// <summary>
/// A face in front of the camera: ear midpoint (x, y) in 0..1 camera coordinates with y up, ear
/// gap and head tilt in degrees.
/// </summary>
public class Face
{
    public float x, y, width, angle;
}

/// <summary>
/// Stands in for the networks: turns the faces in view into the raw outputs that BlazeFace.cs
/// decodes, and into the key points that the landmark model gives.
/// </summary>
public static class FaceModel
{
    public static readonly List<Face> faces = new List<Face>();
    const int input_size = 128;

    // 0 right eye, 1 left eye, 2 nose, 3 mouth, 4 and 5 ears, in ear gaps from the ear midpoint.
    static readonly Vector2[] shape =
    {
        new Vector2(-0.25f, 0.25f), new Vector2(0.25f, 0.25f), new Vector2(0, 0),
        new Vector2(0, -0.25f), new Vector2(-0.5f, 0), new Vector2(0.5f, 0)
    };

    public static NNModel Blaze() => new NNModel { outputs = new[] { "Identity", "Identity_1", "Identity_2", "Identity_3" }, network = Output };

    public static NNModel LandMarks() => new NNModel
    {
        outputs = new[] { "landmarks" },
        network = name => faces.SelectMany(Points).SelectMany(p => new[] { p.x * 192, (1 - p.y) * 192 }).ToArray()
    };

    public static Vector2[] Points(Face face)
    {
        float r = face.angle * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
        return shape.Select(p => new Vector2(face.x + (p.x * c - p.y * s) * face.width,
                                             face.y + (p.x * s + p.y * c) * face.width)).ToArray();
    }

    // Identity and Identity_2: the 16 x 16 grid with 2 anchors; Identity_1 and Identity_3: 8 x 8
    // with 6. Scores are logits; boxes hold centre, size and the six points as offsets in input
    // pixels from the anchor's centre, y down.
    static float[] Output(string name)
    {
        bool fine = name == "Identity" || name == "Identity_2", is_score = name == "Identity" || name == "Identity_1";
        int grid = fine ? 16 : 8, anchors = fine ? 2 : 6;
        var values = new float[grid * grid * anchors * (is_score ? 1 : 16)];
        if (is_score) Array.Fill(values, -10f);
        foreach (Face face in faces)
        {
            int column = Math.Clamp((int)(face.x * grid), 0, grid - 1), row = Math.Clamp((int)((1 - face.y) * grid), 0, grid - 1);
            var anchor = new Vector2((column + 0.5f) / grid, (row + 0.5f) / grid);
            for (int a = 0; a < anchors; a++)
            {
                int index = (row * grid + column) * anchors + a;
                if (is_score)
                {
                    values[index] = 10;
                    continue;
                }
                int i = index * 16;
                Vector2[] points = Points(face);
                Put(values, i, new Vector2(face.x, face.y), anchor);
                values[i + 2] = values[i + 3] = face.width * input_size;
                for (int k = 0; k < 6; k++) Put(values, i + 4 + 2 * k, points[k], anchor);
            }
        }
        return values;
    }

    static void Put(float[] values, int i, Vector2 point, Vector2 anchor)
    {
        values[i] = (point.x - anchor.x) * input_size;
        values[i + 1] = (1 - point.y - anchor.y) * input_size;
    }
}
