// Stand-in for the EasyTouch input plug-in (touch device): keeps the list of cameras whose view
// takes touches; AddCamera/RemoveCamera change it.
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	public static class EasyTouch
	{
		public static readonly List<Camera> Cameras = new List<Camera>();

		public static void AddCamera(Camera camera)
		{
			if (!Cameras.Contains(camera)) Cameras.Add(camera);
		}

		public static void RemoveCamera(Camera camera) => Cameras.Remove(camera);
	}
}
