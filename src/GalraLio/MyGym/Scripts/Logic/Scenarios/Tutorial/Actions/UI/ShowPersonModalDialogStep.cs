/*
 * Tutorial step that shows a modal message, spoken as the person in PersonGameObject, and finishes
 * only after the player dismisses it.
 */
using HutongGames.PlayMaker;
using GalraLio.MyGym.Data;
using GalraLio.MyGym.View.Actors;
using GalraLio.MyGym.View.UI.Windows.Dialogs;

namespace GalraLio.MyGym.Scripts.Logic.Scenarios.Tutorial.Actions.UI
{
    public class ShowPersonModalDialogStep : TutorialStep
    {
        public FsmString MessageId;
        public FsmGameObject PersonGameObject;

        [Inject]
        public IModalDialog ModalDialog { get; set; }

        /// <summary>
        /// OnEnter is async void, so the FSM stays in this state until the awaited dialog completes
        /// and Finish is called.
        /// </summary>
        public override async void OnEnter()
        {
            base.OnEnter();
            IPersonView personView = PersonGameObject.Value.GetComponent<IPersonView>();
            await ModalDialog.AskAsGymPerson(MessageId.Value, personView);
            Finish();
        }
    }
}
