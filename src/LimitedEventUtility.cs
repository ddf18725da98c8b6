/*
 * Builds event icon image names: event id 12 gives "Event_12".
 */
using UnityEngine;

public class LimitedEventUtility
{
				public static string GetEventIconImageName(int eventId)
				{
								return "Event_" + eventId.ToString();
				}
}
