using System.Collections;
using UnityEngine;

namespace GalraLio.MyGym.Core.Strange
{
    /// <summary>
    /// Runs coroutines for classes that are not MonoBehaviours.
    /// </summary>
    public interface ICoroutineProvider
    {
        Coroutine StartCoroutine(IEnumerator routine);
        void StopCoroutine(Coroutine routine);
        void StopCoroutine(IEnumerator routine);
    }
}
