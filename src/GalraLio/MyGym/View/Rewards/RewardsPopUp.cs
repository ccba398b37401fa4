/*
 * Shows a pop-up with one row per reward, each with its icon and amount text, then animates it
 * away. Init fills the existing element with the first reward and instantiated copies of it with
 * the rest. Hide floats the pop-up up, fades it out and shrinks every row near the end. It calls
 * the given callback when the float finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GalraLio.MyGym.Logic.Rewards;
using DOVirtual = DG.Tweening.DOVirtual;
using InspectorHelpers;
using JetBrains.Annotations;
using UnityEngine.UI;
namespace GalraLio.MyGym.View.Rewards
{
    [RequireComponent(typeof(CanvasGroup))]
    public class RewardsPopUp : MonoBehaviour
    {
        [SerializeField, UnityEngine.Range(0.1f, 5f), EditorAssigned] protected float time = 1f;
        [UnityEngine.Range(0.0f, 0.3f), SerializeField, EditorAssigned] protected float scaleDownTime = 0.2f;
        [SerializeField, EditorAssigned] protected float offset = 10;
        [SerializeField, EditorAssigned] protected GameObject element;
        [HeaderAttribute("Animation")][SerializeField, EditorAssigned] protected AnimationCurve moveCurve;
        [SerializeField, EditorAssigned] protected AnimationCurve alphaCurve;
        private readonly List<GameObject> elements = new List<GameObject>();
        public void Init(List<KeyValuePair<Reward, RewardVisualOptions>> rewards)
        {
            var pos = transform.position;
            // Requires at least one reward; an empty list throws here.
            AddReward(element, rewards[0].Key, rewards[0].Value);
            for(int i = 1; i < rewards.Count; i++)
                AddReward(Instantiate(element, transform), rewards[i].Key, rewards[i].Value);
            gameObject.SetActive(false);
            // The position captured before deactivation is reapplied when the pop-up reappears
            // 0.05 s later.
            DOVirtual.DelayedCall(0.05f, () =>
            {
                transform.position = pos;
                gameObject.SetActive(true);
            });
        }

        private GameObject AddReward(GameObject go, Reward reward, RewardVisualOptions visuals)
        {
            go.GetComponentInChildren<Image>().sprite = visuals.Icon;
            go.GetComponentInChildren<Text>().text = visuals.AmountText;
            elements.Add(go);
            return go;
        }

        public void Hide(Action onComplete)
        {
            // Floats up by offset in local Y over time. The callback runs when this tween ends.
            LeanTween.moveLocalY(gameObject, GetComponent<RectTransform>().localPosition.y + offset, time).setOnComplete(onComplete)
                .setEase(LeanTweenType.easeOutQuad);
            LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 0, time).setEase(alphaCurve);
            foreach(var o in elements)
                LeanTween.scale(o, Vector3.zero, scaleDownTime).setDelay(time - scaleDownTime);
        }
    }
}
