/*
 * Holds a scheduler that dispatches signals by type at set UTC times, once or periodically, and a
 * subclass that uses the unnamed coroutine provider instead of the "Global" one. Init starts a
 * coroutine that checks the schedule every half second. Each due entry is removed, or for periodic
 * entries rescheduled, and a signal instance is then taken from the injection binder and
 * dispatched. Schedule calls change the same list the coroutine scans.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;

namespace GalraLio.MyGym.Core.Strange.Entities
{
    public class SignalScheduler
    {
        [Inject]
        public IInjectionBinder Binder { get; set; }

        [Inject("Global")]
        public virtual ICoroutineProvider Coroutiner { get; set; }

        /// <summary>
        /// The list can be replaced, not only changed, when a unique entry is added.
        /// </summary>
        private List<ScheduledSignal> schedule = new List<ScheduledSignal>();

        private class ScheduledSignal
        {
            /// <summary>
            /// Compared against DateTime.UtcNow, so callers of Schedule must pass UTC times.
            /// </summary>
            public DateTime Time;
            public Type Signal;
            public bool isPeriodical;
            public TimeSpan period;
        }

        [PostConstruct]
        public void Init()
        {
            Coroutiner.StartCoroutine(SchedulerRoutine());
        }

        public void Schedule<T>(DateTime time, bool unique = true) where T : Signal
        {
            // With unique set, every pending entry of the same signal type is dropped, periodic
            // ones included, before the new entry is added.
            if (unique) schedule = schedule.Where(task => task.Signal != typeof(T)).ToList();
            // A time already in the past fires on the next check.
            schedule.Add(new ScheduledSignal { Signal = typeof(T), Time = time });
        }

        public void SchedulePeriodicly<T>(TimeSpan period, bool unique = true) where T : Signal
        {
            if (unique) schedule = schedule.Where(task => task.Signal != typeof(T)).ToList();
            // The first dispatch comes one period after the call.
            schedule.Add(new ScheduledSignal { Signal = typeof(T), Time = DateTime.UtcNow + period, isPeriodical = true, period = period });
        }

        IEnumerator SchedulerRoutine()
        {
            while (true)
            {
                var time = DateTime.UtcNow;
                // The loop walks backwards, so removing the current entry does not shift entries
                // it has not yet visited.
                for (var taskIndex = schedule.Count - 1; taskIndex >= 0; taskIndex--)
                {
                    var task = schedule[taskIndex];

                    if (task.Time > time)
                        continue;

                    if (task.isPeriodical)
                    {
                        // The next time counts from the check time, not from the due time. With a
                        // 10 s period caught at 10.4 s, the next run is at 20.4 s.
                        task.Time = time + task.period;
                    }
                    else
                    {
                        schedule.Remove(task);
                    }

                    // The binder resolves the signal type, so each scheduled type needs an
                    // injection binding.
                    var signal = (Signal)Binder.GetInstance(task.Signal);
                    signal.Dispatch();
                }

                // Due entries can fire up to about half a second late.
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    public class GameSignalsScheduler : SignalScheduler
    {
        /// <summary>
        /// Same property without the "Global" name, so the game's own provider runs the routine.
        /// </summary>
        [Inject]
        public override ICoroutineProvider Coroutiner { get; set; }
    }
}
