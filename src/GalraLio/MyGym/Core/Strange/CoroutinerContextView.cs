/*
 * Holds the context view that also serves as the coroutine provider. Coroutine calls pass straight
 * through to MonoBehaviour. Actions registered for Update or LateUpdate are kept in two lists and
 * run in insertion order every frame until StopAction removes them. DelayedInvoke runs an action
 * once after a delay, or after one frame when the delay is zero or less.
 */
using JetBrains.Annotations;
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.context.impl;
using UnityEngine;

namespace GalraLio.MyGym.Core.Strange
{
    public class CoroutinerContextView : ContextView, ICoroutineProvider
    {
        private readonly List<Action> updateActions = new List<Action>();
        private readonly List<Action> lateUpdateActions = new List<Action>();

        /// <summary>
        /// These interface members are explicit, so callers that hold an ICoroutineProvider reach
        /// them through the interface.
        /// </summary>
        Coroutine ICoroutineProvider.StartCoroutine(IEnumerator routine) => StartCoroutine(routine);

        void ICoroutineProvider.StopCoroutine(Coroutine routine) => StopCoroutine(routine);

        void ICoroutineProvider.StopCoroutine(IEnumerator routine) => StopCoroutine(routine);

        public void PerformOnUpdate(Action routine)
        {
            // The same delegate can be added twice, and it then runs twice per frame.
            updateActions.Add(routine);
        }

        public void PerformOnLateUpdate(Action routine)
        {
            lateUpdateActions.Add(routine);
        }

        public void StopAction(Action action)
        {
            // Removes only the first matching entry from each list. An action added twice needs
            // two calls.
            updateActions.Remove(action);
            lateUpdateActions.Remove(action);
        }

        public void DelayedInvoke(Action action, float delay = 0)
        {
            StartCoroutine(DelayedInvokeCoroutine(action, delay));
        }

        [UsedImplicitly]
        public void Update()
        {
            // Adding or removing actions from inside one of these callbacks changes the list
            // during foreach, which throws InvalidOperationException.
            foreach (var action in updateActions)
            {
                action();
            }
        }

        [UsedImplicitly]
        public void LateUpdate()
        {
            foreach (var action in lateUpdateActions)
            {
                action();
            }
        }

        private IEnumerator DelayedInvokeCoroutine(Action action, float delay)
        {
            // A delay of 0.5 waits half a second of scaled time. A delay of 0 or less still yields
            // one frame, so the action never runs inside the calling frame.
            if (delay > 0)
                yield return new WaitForSeconds(delay);
            else yield return null;

            // A null action is allowed and does nothing.
            action?.Invoke();
        }
    }
}
