/*
 * Runs the last startup step. It loads the save, applies it to the game logic, prepares the shops,
 * enables the camera and switches to the game state, then announces that the game has started. The
 * command stays retained while the save is retrieved asynchronously and is released after
 * GameStarted is dispatched.
 */
using System;
using System.Reflection;
using UnityEngine;
using strange.extensions.command.impl;
using GalraLio.MyGym.Core.Strange.Signals;
using GalraLio.MyGym.View;
using GalraLio.MyGym.View.CameraHelpers;
using GalraLio.MyGym.View.UI;
using GalraLio.MyGym.Logic;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Shop.Facade;
using GalraLio.MyGym.Logic.FacadesBase;
using GalraLio.MyGym.Logic.Core;
using GalraLio.MyGym.Logics;

namespace GalraLio.MyGym.Core.Strange.Commands.Startup
{
	public class LaunchGameCommand : Command
	{
		[Inject]
		public strange.extensions.injector.api.IInjectionBinder Binder { get; set; }
		
		[Inject]
		public SaveHolder SaveHolder { get; set; }

		[Inject]
		public SwitchGameState SwitchGameState { get; set; }

		[Inject]
		public ShoppingProvider Shop { get; set; }

		[Inject]
		public GameStarted GameStarted { get; set; }

		[Inject]
		public Logic.Core.ISaver Saver { get; set; }

		[Inject]
		public Logic.Core.Game Game { get; set; }

		[Inject]
		public Messaging Messaging { get; set; }

		[Inject]
		public AppSettings AppSettings { get; set; }

		[Inject]
		public LogicGuard LogicGuard { get; set; }

		[Inject]
		public PerformingLoadingStep PerformingLoadingStep { get; set; }

		[Inject]
		public Core.Analytics.IAnalytics Analytics { get; set; }

		

		public override async void Execute()
		{
			Retain();

			// Default windows are shown before awaiting the save so the UI is up while it loads.
			UnityEngine.Object.FindObjectOfType<GUIRoot>().windows.OnShowDefault();
			var save = await SaveHolder.RetreiveAsync();
			PerformingLoadingStep.Dispatch(LoadingStep.Launching);
			// save.IsInitial marks a fresh save and is reused for the first-session flag,
			// LogicGuard and GameStarted.
			Saver.LoadFromSave(save);

			Game.IsFirstSession = save.IsInitial;

			Shop.PrepareShops();
			CameraController.instance.enabled = true;
			
			SwitchGameState.Dispatch(GameState.Game);
			// The timestamp is null when the save has no Result or no Header.
			LogicGuard.OnGameStarted(new GameStartedData(save.IsInitial, save.Result?.Header?.SaveTimestamp));

			// Applies the in-game upload time slice from app settings once the game state is
			// active.
			QualitySettings.asyncUploadTimeSlice = AppSettings.Data.AsyncUploadTimeSliceInGame;
			GameStarted.Dispatch(save.IsInitial);

			Release();
		}
	}
}
