/*
 * Runs a single model inference on a fixed texture at start. SetDetector loads the model and
 * creates a worker plus a square GPU input buffer (192 by default). DetectFaceLandMark resamples
 * the texture into that buffer with a compute shader, executes the model and keeps the default
 * output in the public output field. OnDestroy releases the tensors and the worker.
 */
using UnityEngine;
using Unity.Barracuda;

public class FaceLandMarkDetector : MonoBehaviour
{
    IWorker worker;

    [SerializeField]
    private ComputeShader ImageProcessingShader;

    public Texture i;
    public NNModel d;
    private WebCamTexture cameraTexture;
    [SerializeField]
    private int input_size = 192;
    private ComputeTensorData image_data;

    // The input image texture converted as an input tensor.
    private Tensor image_tensor;
    public Tensor output;
    private int count = 0;

    // The image size used for inferring
    public int height;
    public int width;

    Material material;


    void SetDetector(NNModel _model) {

        var m_RuntimeModel = ModelLoader.Load(_model);
        // Auto lets Barracuda pick the backend.
        worker = m_RuntimeModel.CreateWorker(WorkerFactory.Device.Auto);

        var image_dims = new TensorShape(1, input_size, input_size, 3);
        image_data = new ComputeTensorData(image_dims, "ImagePreprocessing", ComputeInfo.ChannelsOrder.NHWC, false);
        image_tensor = new Tensor(image_dims, image_data, "");
    }

    void OnDestroy() {
        image_tensor.Dispose();
        image_data = null;

        image_tensor = null;
        image_data = null;

        // The output belongs to the worker, so it goes before the worker.
        output.Dispose();
        output = null;

        worker.Dispose();
        worker = null;
    }

    void DetectFaceLandMark(Texture image) {
        ImageProcessingShader.SetTexture(0, "input", image);
        ImageProcessingShader.SetBuffer(0, "output", image_data.buffer);
        ImageProcessingShader.SetInts("input_size", input_size, input_size);
        ImageProcessingShader.SetVector("color_Coeffs", new Vector4(-1f,-1f,-1f,2));
        ImageProcessingShader.SetBool("InputIsLinear", QualitySettings.activeColorSpace == ColorSpace.Linear);
        ImageProcessingShader.SetBool("OutputIsNCHW", false);

        // Rounded-up group counts, so every pixel of the square input is covered.
        ImageProcessingShader.GetKernelThreadGroupSizes(0, out uint threadGroupSizeX, out uint threadGroupSizeY, out uint threadGroupSizeZ);
        var threadGroups = new Vector3Int(
            (input_size + (int)threadGroupSizeX - 1) / (int)threadGroupSizeX,
            (input_size + (int)threadGroupSizeY - 1) / (int)threadGroupSizeY,
            (1 + (int)threadGroupSizeZ - 1) / (int)threadGroupSizeZ
        );

        ImageProcessingShader.Dispatch(0, threadGroups.x, threadGroups.y, threadGroups.z);

        // The shader writes the buffer that image_tensor wraps, so the dispatch must come before
        // Execute.
        worker.Execute(image_tensor);

        // With no name, this returns the model's default output.
        output = worker.PeekOutput();
        image_tensor.Dispose();
        Debug.Log(count++);
    }

    // Start is called before the first frame update
    void Start()
    {
        // SetDetector must run first, because it creates the worker and buffer that
        // DetectFaceLandMark uses.
        SetDetector(d);
        DetectFaceLandMark(i);
    }
}
