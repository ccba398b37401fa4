using System;
using System.Collections.Generic;
using System.Linq;

namespace GalraLio.MyGym.Core.Custom
{
    /// <summary>
    /// The modules CustomFlowCommand runs. A module starts (its Emitter is dispatched) on its
    /// start key once every module it depends on is ready, and reports ready with its ready key;
    /// releaseEmitterType is dispatched when every module is ready.
    /// </summary>
    public class CustomFlowBinder
    {
        public class Module
        {
            /// <summary>
            /// A single bit, so a set of modules fits one mask.
            /// </summary>
            public long Id;
            public long Dependencies;
            public string StartKey;
            public string ReadyKey;
            public Type Emitter;
            public bool HasStart;
            public bool Ready;

            public bool IsSet(long id) => (Dependencies & id) != 0;
        }

        /// <summary>
        /// Keyed by start key.
        /// </summary>
        public readonly Dictionary<string, Module> Modules = new Dictionary<string, Module>();

        public Type releaseEmitterType;

        /// <summary>
        /// Adds a module whose emitter is a Signal type; at most 64 modules.
        /// </summary>
        public Module Bind(Type emitter, string startKey, string readyKey, params Module[] dependencies)
        {
            var module = new Module
            {
                Id = 1L << Modules.Count,
                Dependencies = dependencies.Aggregate(0L, (mask, dependency) => mask | dependency.Id),
                StartKey = startKey,
                ReadyKey = readyKey,
                Emitter = emitter
            };
            Modules.Add(startKey, module);
            return module;
        }

        public Module GetModule(string key)
        {
            return Modules.Values.FirstOrDefault(module => module.StartKey == key || module.ReadyKey == key);
        }
    }
}
