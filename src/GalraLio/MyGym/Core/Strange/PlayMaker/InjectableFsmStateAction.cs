/*
 * Holds a PlayMaker state action that, on entering its state, finds the GameObject named "Game
 * Context", takes its IBinderProvider and injects bindings into this action. Subclasses can then
 * use their injected members after calling base.OnEnter.
 */
using System;
using strange.extensions.injector.api;
using HutongGames.PlayMaker;
using UnityEngine;
using GalraLio.MyGym.Core;

namespace GalraLio.MyGym.Core.Strange.PlayMaker
{
    public class InjectableFsmStateAction : FsmStateAction
    {
        public override void OnEnter()
        {
            var entryPoint = GameObject.Find("Game Context");

            var binderprovider = entryPoint.GetComponent<IBinderProvider>();
            // The exception covers only a missing IBinderProvider component on the found object.
            if (binderprovider == null)
                throw new Exception("Can not find Game Context for performing bindings");

            var binder = binderprovider.Binder;
            binder.injector.Inject(this, false);
        }
    }
}
