using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local push notifications: keeps the scheduled messages per category and which categories are
/// masked. There is no device here, so nothing is handed to the OS.
/// </summary>
public class PushNotificationController : App.SingletonMonoBehaviour<PushNotificationController>
{
	public enum Category
	{
		DiceRecovery,
		MultiDistination,
	}

	private class Message
	{
		public Category category;
		public DateTime time;
		public string title;
		public string text;
	}

	private List<Message> m_Messages = new List<Message>();
	private HashSet<Category> m_MaskedCategories = new HashSet<Category>();

	/// <summary>
	/// Schedules a notification of the category for the given local time.
	/// </summary>
	public void SchedulingMessage(Category category, DateTime time, string title, string text)
	{
		m_Messages.Add(new Message { category = category, time = time, title = title, text = text });
	}

	/// <summary>
	/// Drops every scheduled notification of the category.
	/// </summary>
	public void ClearMessage(Category category)
	{
		m_Messages.RemoveAll(message => message.category == category);
	}

	/// <summary>
	/// A masked category keeps its schedule but is not delivered.
	/// </summary>
	public void MessageMask(Category category, bool mask)
	{
		if (mask)
		{
			m_MaskedCategories.Add(category);
		}
		else
		{
			m_MaskedCategories.Remove(category);
		}
	}
}
