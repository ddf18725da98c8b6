using UnityEngine;

namespace DialogParameter
{
	/// <summary>
	/// ダイアログの結果. Yes is 0, as the callers that test `Result != 0` and the present box's "0：受け取る 1：戻る"
	/// have it; so a CloseParameter whose Result was never set reads Yes, and the dialogs first set it to No.
	/// DECIDE and Ok are the Yes of the decide / two-button dialogs under their other names.
	/// </summary>
	public enum ResultType
	{
		Yes = 0,
		No,
		Third,
		DECIDE = Yes,
		Ok = Yes,
	}

	/// <summary>
	/// ダイアログの開く時引数基底クラス
	/// </summary>
	public class OpenParameter
	{
		public string Title { get; private set; }

		public string Description { get; private set; }

		public RectTransform CustomObject { get; private set; }

		public object CustomParameter { get; private set; }

		public TextAnchor textAnchor { get; private set; }

		public OpenParameter(string title = "",
							 string description = "",
							 RectTransform customObject = null,
							 object customParameter = null,
							 TextAnchor textAnchor = TextAnchor.UpperCenter)
		{
			// Every field is written through Set, so a constructed parameter and a reused one hold
			// the same state.
			Set(title, description, customObject, customParameter, textAnchor);
		}

		/// <summary>
		/// Reassigns all five values at once; omitted optional arguments go back to their defaults,
		/// not to the earlier values.
		/// </summary>
		public void Set(string title,
						string description,
						RectTransform customObject = null,
						object customParameter = null,
						TextAnchor textAnchor = TextAnchor.UpperCenter)
		{
			Title = title;
			Description = description;
			CustomObject = customObject;
			CustomParameter = customParameter;
			this.textAnchor = textAnchor;
		}
	}

	/// <summary>
	/// ダイアログの閉じる時引数基底クラス
	/// </summary>
	public class CloseParameter
	{
		/// <summary>
		/// Filled in by the dialog and returned from Close.
		/// </summary>
		public ResultType Result;
	}
}
