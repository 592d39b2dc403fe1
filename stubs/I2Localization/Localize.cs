// Stand-in for I2 Localization's Localize component (I2.Loc): writes the current language's text of
// its term into the UILabel on its GameObject; an unknown term leaves the label alone.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		public string Term;
		// Called after the translation is found, before it is written: the target may change MainTranslation.
		public EventCallback LocalizeCallBack = new EventCallback();

		// The text being written by the Localize that is localizing now.
		public static string MainTranslation;

		internal static readonly List<Localize> Enabled = new List<Localize>();

		void OnEnable()
		{
			Enabled.Add(this);
			OnLocalize();
		}

		void OnDisable() { Enabled.Remove(this); }

		public void SetTerm(string term)
		{
			Term = term;
			OnLocalize(true);
		}

		public void OnLocalize(bool Force = false)
		{
			string translation = LocalizationManager.GetTermTranslation(Term);
			if (translation == null) return;
			MainTranslation = translation;
			LocalizeCallBack.Execute();
			UILabel label = GetComponent<UILabel>();
			if (label) label.text = MainTranslation;
		}
	}

	[System.Serializable]
	public class EventCallback
	{
		public MonoBehaviour Target;
		public string MethodName;

		public void Execute()
		{
			if (!Target || string.IsNullOrEmpty(MethodName)) return;
			Target.GetType().GetMethod(MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null).Invoke(Target, null);
		}
	}
}
