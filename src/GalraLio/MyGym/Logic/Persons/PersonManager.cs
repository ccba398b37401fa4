/*
 * Holds the saved persons and an id index that is rebuilt on every data change. A selection
 * request looks the id up and raises OnSelectCharacterRequest with that person.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Logic.Core.Saves.Data.Components;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Persons
{
	[SaveComponent("PersonsData")]
	public class PersonsSaveModel : IComponentSave
	{
		/// <summary>
		/// Each entry carries its class, so visitors, juicers and trainers load as what they were.
		/// </summary>
		[JsonProperty("persons", ItemTypeNameHandling = TypeNameHandling.Auto)]
		public List<Person> Persons { get; set; } = new List<Person>();
	}

	public class PersonManager : PersistentLogic<PersonsSaveModel>, IPersonManager
	{
		public Dictionary<int, Person> persons { get; private set; } = new Dictionary<int, Person>();

		/// <summary>
		/// Starts with an empty handler, so it can be raised without a null check.
		/// </summary>
		public event Action<Person> OnSelectCharacterRequest = person => { };

		protected override void OnDataChanged()
		{
			// ToDictionary throws ArgumentException if two saved persons share an id.
			persons = data.Persons.ToDictionary(person => person.id);
		}

		public void SelectCharacterRequest(int personId)
		{
			Person person;
			// An unknown id is ignored and raises nothing.
			if (persons.TryGetValue(personId, out person))
			{
				OnSelectCharacterRequest(person);
			}
		}
	}
}
