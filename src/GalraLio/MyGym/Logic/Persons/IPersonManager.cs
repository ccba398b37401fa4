using System;
using System.Collections.Generic;

namespace GalraLio.MyGym.Logic.Persons
{
	public interface IPersonManager
	{
		/// <summary>
		/// The club's persons by id.
		/// </summary>
		Dictionary<int, Person> persons { get; }

		/// <summary>
		/// Raised by SelectCharacterRequest for the view that selects the person.
		/// </summary>
		event Action<Person> OnSelectCharacterRequest;

		/// <summary>
		/// Asks for the person with this id to be selected; unknown ids are ignored.
		/// </summary>
		void SelectCharacterRequest(int personId);
	}
}
