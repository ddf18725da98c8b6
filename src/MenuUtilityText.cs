/*
 * Builds display strings from Global master text entries: it appends entry 5 to a text, or formats
 * a value using entry 2 as the format and entry 3 as a prefix.
 */
using UnityEngine;

public class MenuUtilityText
{
	[System.Serializable]
	public class ParameterText
	{
		public UnityEngine.UI.Text TitleText;
		public UnityEngine.UI.Text ValueText;
	}

	public static string TextAddSeparator(string text)
	{
		return text + App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Global, 5).Text;
	}

	public static string GetPlusText(int value)
	{
		MasterDataManager.TextCategory category = MasterDataManager.TextCategory.Global;

		string format = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(category, 2).Text;
		string header = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(category, 3).Text;

		// Header and value are joined into one string that fills the format's first placeholder.
		string ret = string.Format(format, header + value);

		return ret;
	}
}
