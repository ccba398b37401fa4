/*
 * Reconciles loaded wheel save data with the current spin limit. It starts or clears the reset
 * timer, then clamps both counters to spinsMax.
 */
namespace GalraLio.MyGym.Logic.Facades
{
    using GalraLio.MyGym.Core.Timer;
    using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
    using UnityEngine;

    public class WofSavePostProcessor
    {
        public void PostProcess(WheelOfFortuneSaveModel data, int spinsMax, int secondsToReset)
        {
            // Check if count of spins is exceeded
            if (data.Timer == null && data.SpinsMade >= spinsMax)
            {
                // If views do not exceed spins, the limit is really reached, so the reset
                // countdown starts.
                if (data.ViewsMade <= data.SpinsMade)
                {
                    data.Timer = new TimerFloat(secondsToReset);
                }
                else
                {
                    // For example, with spinsMax 5, spins 5 and views 7, the balance is 2, so
                    // views become 5 and spins become 3.
                    int balance = data.ViewsMade - spinsMax;
                    data.ViewsMade -= balance;
                    data.SpinsMade -= balance;
                    data.SpinsMade = Mathf.Max(0, data.SpinsMade);
                }
            }
            if (data.Timer != null && data.SpinsMade < spinsMax)
            {
                data.Timer = null;
            }
            // Spins can never end above views or the limit.
            data.SpinsMade = Mathf.Min(new[] { data.SpinsMade, data.ViewsMade, spinsMax });
            data.ViewsMade = Mathf.Min(data.ViewsMade, spinsMax);
        }
    }
}
