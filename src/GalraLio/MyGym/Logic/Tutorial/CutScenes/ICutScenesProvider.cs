/*
 * Declares the source of cut-scenes, handed out as a list.
 */
using System.Collections.Generic;

namespace GalraLio.MyGym.Logic.Tutorial.CutScenes
{
	public interface ICutScenesProvider
	{
		List<CutScene> GetCutScenes();
	}
}
