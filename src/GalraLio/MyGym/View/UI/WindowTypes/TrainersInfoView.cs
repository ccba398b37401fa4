using GalraLio.MyGym.Data.Person.Info;
using GalraLio.MyGym.View.UI;
using UnityEngine;

namespace GalraLio.MyGym.View.UI.WindowTypes
{
    /// <summary>
    /// Trainers info.
    /// </summary>
    public class TrainersInfoView : WindowType
    {
    }
}
