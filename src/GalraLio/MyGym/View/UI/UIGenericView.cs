/*
 * Looks descendants up by name on every call and sets their text, sprite, slider value, active
 * state or click callback.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.MyGym.View.UI
{
    /// <summary>
    /// Reaches a view's elements by the names of its descendants (inactive ones included).
    /// </summary>
    public class UIGenericView : MonoBehaviour
    {
        public Transform GetTransform(string elementName, bool required = true)
        {
            // The search covers the object itself and inactive descendants; if names repeat, the
            // first in hierarchy order wins.
            var element = GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == elementName);
            // A missing element is logged only when required; either way null is returned.
            if (element == null && required)
                Debug.LogErrorFormat("{0}: no element named '{1}'.", name, elementName);
            return element;
        }

        public T GetComponent<T>(string elementName)
        {
            // Always asks with required set, so a missing name logs the error and then throws
            // NullReferenceException.
            return GetTransform(elementName).GetComponent<T>();
        }

        public void SetText(string elementName, string text)
        {
            GetComponent<Text>(elementName).text = text;
        }

        public void SetSprite(string elementName, Sprite sprite)
        {
            GetComponent<Image>(elementName).sprite = sprite;
        }

        public void SetSliderValue(string elementName, float value)
        {
            GetComponent<Slider>(elementName).value = value;
        }

        public void SetActive(string elementName, bool active)
        {
            GetTransform(elementName).gameObject.SetActive(active);
        }

        /// <summary>
        /// Replaces the button's click listeners with the callback.
        /// </summary>
        public void SetButtonCallback(string elementName, Action callback)
        {
            var button = GetComponent<Button>(elementName);
            // RemoveAllListeners clears only listeners added from script; ones set in the
            // inspector remain.
            button.onClick.RemoveAllListeners();
            // Wrapped so a null callback leaves a button that does nothing when clicked.
            button.onClick.AddListener(() => callback?.Invoke());
        }
    }
}
