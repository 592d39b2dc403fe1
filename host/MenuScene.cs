// Builds the objects of the engine scene Level_Menu.
using UnityEngine;

static class MenuScene
{
	public static void Build() { }
}
