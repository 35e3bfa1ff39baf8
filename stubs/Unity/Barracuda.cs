// A plain stand-in for the Barracuda package, not the package: a model asset is a function from
// output name to values, and a worker computes every output from it when it executes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Unity.Barracuda
{
    public class NNModel : UnityEngine.Object
    {
        public string[] outputs;
        public Func<string, float[]> network;
    }

    public class Model
    {
        internal NNModel asset;

        public IWorker CreateWorker(WorkerFactory.Device device) => new Worker { model = asset };
    }

    public static class ModelLoader
    {
        public static Model Load(NNModel model) => new Model { asset = model };
    }

    public static class WorkerFactory
    {
        public enum Device { Auto, GPU, CSharp }
    }

    public interface IWorker : IDisposable
    {
        IWorker Execute(Tensor input);
        Tensor PeekOutput(string name);
        Tensor PeekOutput();
    }

    class Worker : IWorker
    {
        public NNModel model;
        Dictionary<string, Tensor> results = new Dictionary<string, Tensor>();

        public IWorker Execute(Tensor input)
        {
            results = model.outputs.ToDictionary(name => name, name => new Tensor(model.network(name)));
            return this;
        }

        public Tensor PeekOutput(string name) => results[name];
        public Tensor PeekOutput() => results[model.outputs[0]];
        public void Dispose() { }
    }

    public struct TensorShape
    {
        public TensorShape(int n, int h, int w, int c) { }
    }

    public static class ComputeInfo
    {
        public enum ChannelsOrder { NHWC, NCHW }
    }

    public class ComputeTensorData : IDisposable
    {
        public ComputeBuffer buffer = new ComputeBuffer();

        public ComputeTensorData(TensorShape shape, string name, ComputeInfo.ChannelsOrder order, bool clear) { }

        public void Dispose() { }
    }

    public class Tensor : IDisposable
    {
        readonly float[] data;

        public Tensor(TensorShape shape, ComputeTensorData data, string name) { }
        internal Tensor(float[] data) { this.data = data; }

        public float this[int index] => data[index];
        public void Dispose() { }
    }
}
