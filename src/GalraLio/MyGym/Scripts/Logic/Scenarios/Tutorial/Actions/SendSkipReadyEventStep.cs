/*
 * Tutorial step that puts a clickable, jumping timer icon over the person in Person. The icon is
 * built from the configured prefab and set to the character timer state, and tapping it requests
 * selection of that person by id. The step finishes as soon as the icon is attached, and it
 * destroys the icon's GameObject in OnExit.
 */
using System;
using HutongGames.PlayMaker;
using JetBrains.Annotations;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.Logic.Estate.Facade;
using GalraLio.MyGym.Logic.Persons;
using GalraLio.MyGym.Presentation;
using GalraLio.MyGym.View.Actors;
using GalraLio.MyGym.View.UI.OverheadUI;
using GalraLio.MyGym.View.UI.OverheadUI.Components;
using GalraLio.MyGym.View.UI.OverheadUI.Data;
using UnityEngine;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions
{
    public class SendSkipReadyEventStep : TutorialStep
    {
        public AnimatedActionIcon characterOverheadFadingIconPrefab;
        [Inject]
        public IPersonManager PersonManager { get; set; }
        [Inject]
        public IEquipmentManager EquipmentManager { get; set; }
        public FsmGameObject Person;
        /// <summary>
        /// Kept in a field so OnExit can destroy the instance that OnEnter created.
        /// </summary>
        private OverheadIconInstanceHolder<AnimatedActionIcon> characterOverheadIcon;

        public override void OnEnter()
        {
            base.OnEnter();
            // Person must hold a GameObject with an ICharacterActor component.
            SetReadyToSkipOverhead(Person.Value.GetComponent<ICharacterActor>());
            
            Finish();
        }
        
        private void SetReadyToSkipOverhead(ICharacterActor actor)
        {
            // The id is copied into a local before the lambda captures it, so the click always
            // selects the person the icon was created for.
            int personId = actor.id;
            
            characterOverheadIcon = new OverheadIconInstanceHolder<AnimatedActionIcon>(characterOverheadFadingIconPrefab);

            new OverheadUIDataCharacter()
            {
                state = OverheadUIDataCharacter.State.Timer
            }.ApplyData(characterOverheadIcon.instance);
            characterOverheadIcon.instance.animationType = AnimatedActionIcon.AnimationType.JumpingTimer;
            // Clears any listeners already on the instance before adding the selection handler, so
            // a click fires only that request.
            characterOverheadIcon.instance.onClick.RemoveAllListeners();
            characterOverheadIcon.instance.onClick.AddListener(() =>
            {
                PersonManager.SelectCharacterRequest(personId);
            });
            
            // FrontIcon is set before the icon is handed to the actor.
            characterOverheadIcon.icon.FrontIcon = true;
            
            actor.SetOverheadUIIcon(characterOverheadIcon, true);
        }
                
        public override void OnExit()
        {
            base.OnExit();
            UnityEngine.Object.Destroy(characterOverheadIcon.instance.gameObject);
        }
    }
}
