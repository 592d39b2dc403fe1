// Builds the objects of the battle scenes (US_Notebook, US_Palete, US_LCD, US_IPAD, CH_Bamboo, CH_Lake, CH_Parchment, CH_Temple).
using UnityEngine;

static class BattleScene
{
	public static void Build() { }
}
