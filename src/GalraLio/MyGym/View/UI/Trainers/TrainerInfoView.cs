/*
 * Displays a trainer's details and lets the player rename the trainer. Write-only properties push
 * values into named elements of the generic view as soon as they are set. The name is held in an
 * input field, and a non-empty finished edit is forwarded through OnNameEditFinishCallback. Awake
 * registers the edit listener and OnDestroy removes it.
 */
using System;
using GalraLio.MyGym.Data.Person.Info;
using GalraLio.MyGym.View.Actors.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.MyGym.View.UI.Trainers
{
    /// <summary>
    /// Class that represents trainer view 
    /// </summary>

    [RequireComponent(typeof(UIGenericView))]
    public class TrainerInfoView : UIBaseView
    {
        protected CharacterPortrait portraitObject;
        private Transform portraitHolder;
        public Action<string> OnNameEditFinishCallback;
        public Action<IPersonTrainerInfo> ShowTrainer;
        /// <summary>
        /// Setting a portrait hides any portrait shown before; setting null just hides the current
        /// one.
        /// </summary>
        public CharacterPortrait portrait { set { SetPortrait(value); } }
        public string nameOfPerson { set { _inputField.text = value; } }
        public int level { set { genericView.SetText("level", value.ToString()); } }
        public string expTxt { set { genericView.SetText("expTxt", value); } }
        public float expProgress { set { genericView.SetSliderValue("expProgress", value); } }
        public int maxClients { set { genericView.SetText("maxClients", value.ToString()); } }
        public string bestWorkstation { set { genericView.SetText("bestWorkstation", value); } }
        /// <summary>
        /// Shown as a percentage, so 15 appears as "15%".
        /// </summary>
        public int coinsBonus { set { genericView.SetText("coinsBonus", value.ToString() + "%"); } }
        public Sprite nextUnlockSprite { set { genericView.SetSprite("nextUnlockSprite", value); } }
        public string nextUnlockText { set { genericView.SetText("nextUnlockText", value); } }
        private InputField _inputField;
        protected void Awake()
        {
            base.Awake();

            // If no holder is found, SetPortrait ignores every portrait assigned later.
            portraitHolder = genericView.GetTransform("portrait", false);

            _inputField = genericView.GetComponent<InputField>("inputSymbol");
            _inputField.onEndEdit.AddListener(InputCallback);
        }

        void OnDestroy()
        {
            _inputField.onEndEdit.RemoveListener(InputCallback);
        }

        /// <summary>
        /// The old portrait is hidden before the new one is shown in the holder; both steps are
        /// skipped when there is no holder.
        /// </summary>
        private void SetPortrait(CharacterPortrait portrait)
        {
            if (portraitHolder != null)
            {
                if (portraitObject != null)
                {
                    portraitObject.Hide();
                    portraitObject = null;
                }

                if (portrait != null)
                {
                    portrait.Show(portraitHolder);
                    portraitObject = portrait;
                }
            }
        }
        /// <summary>
        /// An empty or null edit is ignored: the callback is not raised and nothing is written
        /// back.
        /// </summary>
        private void InputCallback(string data)
        {
            if (string.IsNullOrEmpty(data))
                return;
            nameOfPerson = data;
            OnNameEditFinishCallback?.Invoke(data);
        }

        /// <summary>
        /// Invokes both hide callbacks in order, each only if set, and does not call the base
        /// implementation.
        /// </summary>
        override protected void OnHide()
        {
            if (OnHide_Callback != null)
                OnHide_Callback();
            if (OnHideHandler != null)
                OnHideHandler();
        }

		/// <summary>
		/// A new WindowTypes.TrainersInfoView instance is returned on every read.
		/// </summary>
		public override WindowType Type {
			get { return new WindowTypes.TrainersInfoView ();}
		}

    }
}
