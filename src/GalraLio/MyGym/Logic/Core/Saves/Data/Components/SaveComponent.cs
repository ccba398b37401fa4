using System;

namespace GalraLio.MyGym.Logic.Core.Saves.Data.Components
{
	/// <summary>
	/// Marks a component's save model.
	/// </summary>
	public interface IComponentSave
	{
	}

	/// <summary>
	/// The name the component's part is stored under in the save file.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class SaveComponent : Attribute
	{
		public SaveComponent(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}
}
