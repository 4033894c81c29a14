// The world objects of a level: switches and lilyponds, plums, floating and moving scenery.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Adds the level's world objects; called by Level() once its roots exist.</summary>
	static void World(string level)
	{
	}
}
