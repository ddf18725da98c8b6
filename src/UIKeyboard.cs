using UnityEngine;

/// <summary>
/// Wraps the platform on-screen keyboard and keeps the text at StringLength characters or fewer.
/// </summary>
public class UIKeyboard : MonoBehaviour
{
	public int StringLength;

	public enum KeyboardType : int
	{
		Default		            = 0, // Letters.Used to enter URLs or e-mail addresses.
		ASCIICapable            = 1, // Letters, but enables the built-in 7-bit ASCII keyboard if there is one.
		NumberPad	            = 4, // Numbers and a "." sign.
		NamePhonePad            = 6 // Letters. Used for typing in someone's name.
	}

	private TouchScreenKeyboard mKeyboard;
	private string mStringBuffer = string.Empty;

	public void Open(KeyboardType type, bool hideInputFlg)
	{
		TouchScreenKeyboard.hideInput = hideInputFlg;
		// The keyboard opens with the last accepted text, so reopening shows the earlier input.
		mKeyboard = TouchScreenKeyboard.Open(mStringBuffer, (TouchScreenKeyboardType)type);
	}
	
	public bool IsDone()
	{
		// Reports done when no keyboard was ever opened, so a wait loop does not hang.
		bool isDone = true;
		if (mKeyboard != null)
		{
			isDone = mKeyboard.done;
		}
		return isDone;
	}

	public bool IsActive()
	{
		bool isActive = false;
		if (mKeyboard != null)
		{
			isActive = mKeyboard.active;
		}
		return isActive;
	}

	public string GetText()
	{
		return mStringBuffer;
	}
	public void SetText(string text)
	{
		if (mKeyboard != null)
		{
			// Does nothing before Open. The text given is not checked against StringLength.
			mStringBuffer = text;
			mKeyboard.text = mStringBuffer;
		}
	}

	public void Close()
	{
		if ( mKeyboard != null)
		{
			mKeyboard.active = false;
		}
	}

	void Start()
	{
	}

	void Update()
	{
		if (mKeyboard != null && mKeyboard.active)
		{
			if (mStringBuffer != mKeyboard.text)
			{	// -- 規定の文字数以下なら更新
				if (mKeyboard.text.Length <= StringLength)
				{
					mStringBuffer = mKeyboard.text;
				}
				else
				{	// 規定の文字数を超えたらもとに戻す
					// Input that goes over the limit is undone by writing back the last accepted
					// text, so the buffer never holds more than StringLength characters.
					mKeyboard.text = mStringBuffer;
				}
			}
		}
	}
}
