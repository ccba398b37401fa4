using System.Threading.Tasks;
using GalraLio.MyGym.View.Actors;

namespace GalraLio.MyGym.View.UI.Windows.Dialogs
{
    public interface IModalDialog
    {
        /// <summary>
        /// Shows the localised message as said by the person; completes when it is dismissed.
        /// </summary>
        Task AskAsGymPerson(string messageId, IPersonView person);
    }
}
