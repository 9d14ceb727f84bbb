using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CraftingDead.Tests
{
    /// <summary>
    /// Each test starts on a fresh engine with its own data folder; the engine is global, so tests run one at a time.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "cd-test-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Host.Reset(dataFolder);
        }

        public virtual void Dispose()
        {
            Host.Reset(dataFolder);
            try { Directory.Delete(dataFolder, true); } catch (IOException) { }
        }

        /// <summary>A live object with one component, woken as Unity wakes it.</summary>
        protected static T Make<T>(string name = null) where T : Component
        {
            return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
        }
    }
}
