/*
 * Command that writes the current save. It serializes SaveData.Result to JSON, packs it, and
 * writes it locally through the "Offline" worker. The injected Transaction is completed from the
 * local result, and the same bytes are then written through the "Online" worker. A read-only game
 * completes the transaction as a success without writing anything.
 */
using Newtonsoft.Json;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Core.Saves.Data;
using GalraLio.MyGym.Logic.Core.Saves.Packers;
using GalraLio.MyGym.Logic.Core.Saves.Parsers;
using GalraLio.MyGym.Logic.Core.Structures;
using GalraLio.MyGym.Logic.Shop.Facade;
using UnityEngine;
using System.IO;
using strange.extensions.command.impl;
using UnityEngine.SceneManagement;

namespace GalraLio.MyGym.Core.Strange.Commands.Technical
{
    public class WriteSaveCommand : Command
    {
        [Inject]
        public SaveData SaveData { get; set; }

        [Inject]
        public Transaction Transaction { get; set; }

        [Inject]
        public SavePipeline SavePipeline { get; set; }

        [Inject]
        public LocallySavedData LocallySavedData { get; set; }

        [Inject("Offline")]
        public ISaveIoWorker LocalWorker { get; set; }

        [Inject("Online")]
        public ISaveIoWorker RemoteWorker { get; set; }

        [Inject]
        public ISavePacker SavePacker { get; set; }

        [Inject]
        public ISaveParser SaveParser { get; set; }

        [Inject]
        public Game Game { get; set; }

        public override async void Execute()
        {
            // In read-only mode the transaction still reports success, so callers cannot tell that
            // no write happened.
            if (Game.IsReadOnly)
            {
                Transaction.CompleteSuccessfuly();
                return;
            }

            // Compiled in only under DEBUG. It dumps the unpacked save before packing.
            WriteUnpackedSaveAsJson(SaveData);
            var data = SaveParser.ToJson(SaveData.Result);
            var raw = SavePacker.Pack(data);

            // Only the local write decides whether the transaction succeeds or fails.
            if (await LocalWorker.Write(LocallySavedData.ClientId, raw))
            {
                Transaction.CompleteSuccessfuly();
            }
            else
            {
                Transaction.CompleteWithError();
            }

            // The remote write starts after the transaction is already complete, and its result is
            // not checked. The command is not retained either, so nothing waits for it.
            await RemoteWorker.Write(LocallySavedData.ClientId, raw);
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private void WriteUnpackedSaveAsJson(SaveData saveData)
        {
            // Writes savefile.unpacked.json into the persistent data folder and overwrites it on
            // each save. It uses SavePipeline.ToJson instead of the parser used above.
            File.WriteAllText($"{Application.persistentDataPath}/savefile.unpacked.json", SavePipeline.ToJson(saveData.Result));
        }
    }
}
