/*
 * Runs a face detector on the webcam. Each new camera frame is center-cropped into a square
 * OutputTexture. A compute shader then resamples it straight into a GPU tensor buffer, and a
 * Barracuda worker runs the model on it. CheckScore reads two pairs of score and box outputs, an
 * 8x8 grid with 6 anchors and a 16x16 grid with 2, and blends every confident anchor that overlaps
 * the first hit into one face. FaceDetect copies that face's six key points into the public x and
 * y arrays. SetModel must run before FaceDetect, because it creates the worker and the shared
 * input buffer.
 */
using UnityEngine;
using Unity.Barracuda;

public class BlazeFace : MonoBehaviour
{
    [SerializeField]
    private ComputeShader ImageProcessingShader;
    BarMove bar_move;

    // Custom value range.
    public Vector4 ColorCoeffs { get; set; } = new Vector4(-1, -1, -1, 2);

    public NNModel d;
    private IWorker worker;
    /// <summary>
    /// Side of the square input in pixels. It is also the divisor that turns the model's pixel
    /// offsets into 0-1 units in CalculateFacePointCoordinate.
    /// </summary>
    private int input_size = 128; // BlazeFace input size
    /// <summary>
    /// GPU buffer that the compute shader writes into. image_tensor wraps it, so the worker reads
    /// exactly what the shader wrote.
    /// </summary>
    private ComputeTensorData image_data;
    private Tensor image_tensor;

    // The output texture.
    public RenderTexture OutputTexture;  // The original image

    private WebCamTexture cameraTexture;
    /// <summary>
    /// Latest score and box tensors peeked by CheckScore; they are replaced on each call.
    /// </summary>
    Tensor scores;
    Tensor boxes;
    /// <summary>
    /// Six key points of the last detected face, in 0-1 units with y counted from the bottom. They
    /// keep their old values on frames with no detection.
    /// </summary>
    public float[] x = new float[6];
    public float[] y = new float[6];

    // Initialization before from first frame
    void Awake() {
        // Must come before the first Update, since it creates the worker and image buffer that
        // FaceDetect uses.
        SetModel(d);  // Set model
        OutputTexture = new RenderTexture(1080, 1080, 0);  // Initialize OutputTexture with the size of 1080 x 1080

        cameraTexture = new WebCamTexture();
        cameraTexture.Play();
    }
    
    // Called at each frame
    void Update()
    {
        // Webcam frames arrive less often than game frames, so inference only runs on a frame that
        // has not been processed yet.
        if (cameraTexture.didUpdateThisFrame)  // Only if a new frame is available in WebCamTexture
        {
            // Put image in OutputTexture (1080 x 1080)
            Blit(cameraTexture, false);
            FaceDetect(OutputTexture);
        }
    }

    // Draw the video on OutputTexture immediately.
    void Blit(Texture source, bool vflip = false) {
        if (source == null) {
            return;
        }
        // Center-crops the source to the canvas aspect by scaling the UVs below 1 on the longer
        // side. Example: a 1920x1080 source on the 1080x1080 canvas gives aspectScale 1.778 and
        // canvasAspectScale 1. After the Min, uv is (0.5625, 1) and offset is (0.21875, 0), so the
        // middle 56.25% of the width fills the square.
        var aspectScale = (float)source.width / source.height;
        var canvasAspectScale = (float)OutputTexture.width / OutputTexture.height;
        var uv = new Vector2(canvasAspectScale / aspectScale, aspectScale / canvasAspectScale);
        uv = Vector2.Min(Vector2.one, uv);
        // A negative y scale flips the image. The offset then becomes 1 in y, so sampling still
        // spans 0 to 1.
        if (vflip) uv.y *= -1;
        var offset = (Vector2.one - uv) / 2;

        Graphics.Blit(source, OutputTexture, new Vector2(uv.x, uv.y), offset);
    }
    
    // Release memory
    void OnDestroy() {
        cameraTexture.Stop();
        cameraTexture = null;

        // All of these fields are set in Awake or FaceDetect; scores and boxes are null until the
        // first frame is processed, and belong to the worker, so they go before it.
        image_tensor.Dispose();
        image_tensor = null;
        image_data.Dispose();
        image_data = null;
        
        scores?.Dispose();
        scores = null;
        boxes?.Dispose();
        boxes = null;
        worker.Dispose();
        worker = null;
        Destroy(OutputTexture);
    }

    // Set InferenceModel
    void SetModel(NNModel _model) {
        Model m_RuntimeModel = ModelLoader.Load(_model);
        // Runs on the GPU, to match the compute-buffer input tensor built below.
        worker = m_RuntimeModel.CreateWorker(WorkerFactory.Device.GPU);
        

        // Batch 1, 128x128 pixels, 3 channels in NHWC order, which is the layout the shader is
        // told to write through OutputIsNCHW false.
        var image_dims = new TensorShape(1, input_size, input_size, 3);
        image_data = new ComputeTensorData(image_dims, "ImagePreprocessing", ComputeInfo.ChannelsOrder.NHWC, false);
        image_tensor = new Tensor(image_dims, image_data, "");
    }

    void FaceDetect(Texture image) {
        ImageProcessingShader.SetTexture(0, "input", image);
        ImageProcessingShader.SetBuffer(0, "output", image_data.buffer);
        ImageProcessingShader.SetInts("input_size", input_size, input_size);
        ImageProcessingShader.SetVector("color_Coeffs", new Vector4(-1f,-1f,-1f,2));
        // Tells the shader whether the source texture holds linear values, following the project's
        // color space.
        ImageProcessingShader.SetBool("InputIsLinear", QualitySettings.activeColorSpace == ColorSpace.Linear);
        ImageProcessingShader.SetBool("OutputIsNCHW", false);

        ImageProcessingShader.GetKernelThreadGroupSizes(0, out uint threadGroupSizeX, out uint threadGroupSizeY, out uint threadGroupSizeZ);
        // Rounds up so that the groups cover every pixel. With 8-wide groups, (128 + 7) / 8 = 16
        // groups; with 12-wide groups, (128 + 11) / 12 = 11 groups covering 132 columns. Z needs
        // only one layer.
        var threadGroups = new Vector3Int(
            (input_size + (int)threadGroupSizeX - 1) / (int)threadGroupSizeX,
            (input_size + (int)threadGroupSizeY - 1) / (int)threadGroupSizeY,
            (1 + (int)threadGroupSizeZ - 1) / (int)threadGroupSizeZ
        );

        ImageProcessingShader.Dispatch(0, threadGroups.x, threadGroups.y, threadGroups.z);
        // The dispatch above fills the buffer that image_tensor wraps, so it must be issued before
        // Execute.
        worker.Execute(image_tensor);

        var output = worker.PeekOutput("Identity_2");


        // A threshold of 0.5 after the sigmoid keeps anchors whose raw logit is above 0.
        Outputs resultOut = CheckScore(worker, 0.5f);

        if(resultOut.undetected) return;

        for(int i = 0; i < 6; i++)
        {
            x[i] = resultOut.key_points[i].x;
            y[i] = resultOut.key_points[i].y;
        }
        
    }

    float Sigmoid(float x)
    {
        // Maps a raw logit to 0-1: Sigmoid(0) is 0.5 and Sigmoid(2) is about 0.88.
        float result = 1.0f / (1.0f + Mathf.Exp(-(float)x));

        return result;
    }

    /// <summary>
    /// Intersection over union of two boxes, each given by a center and a width/height. The overlap
    /// uses the larger lower-left edges and the smaller upper-right edges, clamped at 0 when the
    /// boxes don't meet. Example: two 0.2 x 0.2 boxes whose centers are 0.1 apart in x overlap by
    /// 0.1 x 0.2 = 0.02. The union is 0.04 + 0.04 - 0.02 = 0.06, so the result is 0.333.
    /// </summary>
    float CalculateIOU(Outputs outputs1, Outputs outputs2)
    {
        float area1 = (outputs1.extent[0] * outputs1.extent[1]);
        float area2 = (outputs2.extent[0] * outputs2.extent[1]);
        Vector2 left_bottom = new Vector2(Mathf.Max( outputs1.center.x - outputs1.extent[0]/2, 
                                                     outputs2.center.x - outputs2.extent[0]/2),
                                          Mathf.Max(outputs1.center.y - outputs1.extent[1]/2, 
                                                     outputs2.center.y - outputs2.extent[1]/2));
        Vector2 right_top = new Vector2(Mathf.Min(outputs1.center.x + outputs1.extent[0]/2,
                                                     outputs2.center.x + outputs2.extent[0]/2),
                                          Mathf.Min(outputs1.center.y + outputs1.extent[1]/2,
                                                     outputs2.center.y + outputs2.extent[1]/2));

        float intersection = Mathf.Max(0, right_top.x - left_bottom.x)
                                * Mathf.Max(0, right_top.y - left_bottom.y);

        return intersection / (area1 + area2 - intersection);
    }

    /// <summary>
    /// The first anchor above threshold becomes the reference box. Each later one with IoU of at
    /// least 0.3 against the current merged box is blended in by a score-weighted average, and the
    /// others are skipped, so one face is returned. The 8x8 and 16x16 passes share outputs,
    /// max_score and undetected, so a hit from the first pass is the reference for the second.
    /// </summary>
    Outputs CheckScore(IWorker _worker, float threshold)
    {
        bool undetected = true;
        float score;
        float max_score = 0;
        float new_sum = 0;
        Outputs outputs = new Outputs();
        Outputs another_outputs = new Outputs();
    
        // Using the anchors for the 8 x 8 pixcels
        // Each pixcel has 6 anchors
        scores = _worker.PeekOutput("Identity_1");
        boxes = _worker.PeekOutput("Identity_3");

        // 384 anchors, indexed as (row * 8 + column) * 6 + anchor, which matches the decoding in
        // CalculateFacePointCoordinate.
        for(int num_index = 0; num_index < 8 * 8 * 6; num_index++) {
            score = Sigmoid(scores[num_index]);

            if(score <= threshold) continue;

            if(undetected) {
                outputs = CalculateFacePointCoordinate(num_index, boxes, 8, 6);
                max_score = score;
                undetected = false;
                continue;
            }

            another_outputs = CalculateFacePointCoordinate(num_index, boxes, 8, 6);

            // Boxes that barely overlap the merged face are treated as another face and ignored.
            if (CalculateIOU(outputs, another_outputs) < 0.3) continue;
                
            // Example: a merged weight of 0.9 and a new score of 0.6 give new_sum 1.5, so the new
            // box contributes 0.6 / 1.5 = 40%.
            new_sum = max_score + score;           

            // max_score keeps the running sum of the merged scores, so each new box pulls the result
            // by score / (sum so far + score).
            outputs.center = (outputs.center * max_score + another_outputs.center * score) / new_sum;

            outputs.extent[0] = (outputs.extent[0] * max_score + another_outputs.extent[0] * score) / new_sum;
            outputs.extent[1] = (outputs.extent[1] * max_score + another_outputs.extent[1] * score) / new_sum;

            for(int i = 0; i < 6; i++) {
                outputs.key_points[i] = (outputs.key_points[i] * max_score + another_outputs.key_points[i] * score) / new_sum;
            }

            max_score = new_sum;
        }


        // Next, we'll start using the anchors for the 16 x 16 pixcels
        // Each pixcel has 2 anchors
        scores = _worker.PeekOutput("Identity");
        boxes = _worker.PeekOutput("Identity_2");

        // 512 anchors on the finer grid. Merging continues from whatever the first pass found.
        for(int num_index = 0; num_index < 16 * 16 * 2; num_index++) {
            score = Sigmoid(scores[num_index]);

            if(score <= threshold) continue;

            if(undetected) {
                outputs = CalculateFacePointCoordinate(num_index, boxes, 16, 2);
                max_score = score;
                undetected = false;
                continue;
            }

            another_outputs = CalculateFacePointCoordinate(num_index, boxes, 16, 2);

            if (CalculateIOU(outputs, another_outputs) < 0.3) continue;
                
            new_sum = max_score + score;

            outputs.center = (outputs.center * max_score + another_outputs.center * score) / new_sum;

            outputs.extent[0] = (outputs.extent[0] * max_score + another_outputs.extent[0] * score) / new_sum;
            outputs.extent[1] = (outputs.extent[1] * max_score + another_outputs.extent[1] * score) / new_sum;

            for(int i = 0; i < 6; i++) {
                outputs.key_points[i] = (outputs.key_points[i] * max_score + another_outputs.key_points[i] * score) / new_sum;
            }

            max_score = new_sum;
        }

        // If nothing passed the threshold, outputs is still the blank instance created above.
        outputs.undetected = undetected;

        return outputs;
    }

    /// <summary>
    /// Decodes one anchor's 16 box values into 0-1 image coordinates. num_index is split row-major,
    /// with the anchor varying fastest. Example on the 16 grid with 2 anchors: 37 gives row 37 / 32
    /// = 1, column (37 % 32) / 2 = 2 and anchor 5 % 2 = 1.
    /// </summary>
    Outputs CalculateFacePointCoordinate(int num_index, Tensor boxes, int pixcel_size, int num_anchor)
    {
        int row = Mathf.FloorToInt(num_index / (pixcel_size * num_anchor));  // From 0 to (pixcel_size - 1)
        int column = Mathf.FloorToInt((num_index % (pixcel_size * num_anchor)) / num_anchor);  // From 0 to (pixcel_size - 1)
        int anchor = (num_index % (pixcel_size * num_anchor)) % num_anchor;  // From 0 to (num_anchor - 1)

        Vector2 center;
        float[] extent = new float[2];
        Vector2[] key_points = new Vector2[6];

        // This works out to num_index * 16, so 37 gives 592. Each anchor owns 16 floats: 2 for the
        // center offset, 2 for width and height, then 6 key points as x, y pairs.
        int index = (((row * pixcel_size) + column) * num_anchor + anchor) * 16;

        // The anchor center is the middle of its grid cell; for example, column 2 on the 16 grid
        // gives 2.5 / 16 = 0.15625.
        float width = (column + 0.5f) / pixcel_size;
        float height = (row + 0.5f) / pixcel_size;

        // Offsets are in input pixels, so dividing by input_size (128) gives 0-1 units. y is
        // subtracted from 1 so that it counts up from the bottom.
        center.x = 0 + (width + boxes[index++] / input_size);  // original picture
        center.y = 1 - (height + boxes[index++] / input_size);  // original picture

        extent[0] = boxes[index++] / input_size;
        extent[1] = boxes[index++] / input_size;

        for(int i = 0; i < 6; i++) {
            key_points[i].x = 0 + (width + boxes[index++] / input_size); // original picture
            key_points[i].y = 1 - (height + boxes[index++] / input_size); // original picture
        }
        
        // Fresh arrays on every call, so blending into one Outputs in CheckScore never changes
        // another.
        return new Outputs
        {
            center = center,
            extent = extent,
            key_points = key_points
        };
    }
}

// This class is for prediction result
class Outputs {
    public Vector2 center;
    /// <summary>
    /// extent[0] is the width and extent[1] the height, in the same 0-1 units as center.
    /// </summary>
    public float[] extent = new float[2];
    public Vector2[] key_points = new Vector2[6];
    /// <summary>
    /// Set by CheckScore; true when no anchor passed the threshold.
    /// </summary>
    public bool undetected;
}
