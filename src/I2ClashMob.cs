using UnityEngine;

// A clash mob (a goal that all players share for a while) as the game service sends it: one entry
// per mob, entries joined by '|':
//   <NameID>:ID=<n>,Target=<n>,Current=<n>,TimeLeft=<seconds, 0 or less once ended>,Reward=<coins>,
//   Type=<eClashMobType>,Title='<text>',Description='<text>',Descriptor=(<cSettings text>)
// Keys are found as plain text (first occurrence), so the fixed keys come first, the texts (no
// ' ( ) = | inside) after them and the battle settings last.
public class I2ClashMob
{
	public string NameID = string.Empty;
	public int ID;
	public int ScoreTarget;
	public int ScoreCurrent;
	public float EndTime;					// Time.realtimeSinceStartup when it ends, 0 once ended
	public string Descriptor = string.Empty;	// battle settings (cSettings text)
	public string Title = "";
	public int NumRewardCoins = 1000;

	public virtual void Deserialize(string Desc)
	{
		int iStart = Desc.IndexOf(':');
		if (iStart >= 0)
			NameID = Desc.Substring(0, iStart);
		iStart++;

		Tools.ParseKey_Int(Desc, "ID=", ref ID, iStart);
		Tools.ParseKey_Int(Desc, "Target=", ref ScoreTarget, iStart);
		Tools.ParseKey_Int(Desc, "Current=", ref ScoreCurrent, iStart);

		int TimeLeft = 0;
		if (Tools.ParseKey_Int(Desc, "TimeLeft=", ref TimeLeft, iStart))
			EndTime = TimeLeft > 0 ? Time.realtimeSinceStartup + TimeLeft : 0;

		Descriptor = Tools.ParseKey_Section(Desc, "Descriptor=", iStart);
	}
}
