// The level scenes ("map_01", "map_01_bonus", "map_test") and the prefabs they load, as the scene files and the
// Resources folder would hold them.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Level(string name)
	{
	}

	static void Prefabs()
	{
	}
}
