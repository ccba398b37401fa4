using System;
using GalraLio.MyGym.Data.Person;
using GalraLio.MyGym.Data.Person.Info;
using Newtonsoft.Json;

namespace GalraLio.MyGym.Logic.Persons
{
	/// <summary>
	/// A person in the club. A workout runs until exerciseEndTime; after that the person reads as
	/// ExerciseComplete until the state is set again.
	/// </summary>
	public abstract class Person
	{
		[JsonProperty("state")]
		private PersonState savedState;

		[JsonProperty("id")]
		public int id { get; set; }

		[JsonProperty("exerciseEnd")]
		public DateTime exerciseEndTime { get; set; }

		[JsonIgnore]
		public PersonState state
		{
			get { return savedState == PersonState.Workout && DateTime.UtcNow >= exerciseEndTime ? PersonState.ExerciseComplete : savedState; }
			set { savedState = value; }
		}

		[JsonIgnore]
		public bool isTraining
		{
			get { return savedState == PersonState.Workout; }
		}
	}

	public class PersonVisitor : Person, IPersonVisitorInfo
	{
	}

	public class PersonTrainerClient : PersonVisitor, IPersonTrainerClientInfo
	{
	}

	public class PersonJuicer : Person, IPersonJuicerInfo
	{
	}

	public class PersonTrainer : Person, IPersonTrainerInfo
	{
	}
}
