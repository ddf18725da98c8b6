/*
 * Static helpers that act on every Animator under a telop root. TelopAnimationPlay sets an integer
 * parameter, falling back to "Open" when the name is empty. It sets the value only on animators
 * that declare that parameter. IsTelopAnimationPlay returns true while any animator is in
 * transition or has not reached the end of layer 0. It returns false for a null root or when no
 * animators exist.
 */
using UnityEngine;

public class TelopTransition : MonoBehaviour
{

	#region SerializeField
	protected const string m_DefaultParameterName = "Open";
	#endregion

	#region AnimationPlay
	public static void TelopAnimationPlay(GameObject telopRoot, string parameterName, int parameterInt)
	{
		if (telopRoot == null)
		{
			DebugCommon.Log("TelopAnimationPlay GameObject is Null");
			return;
		}

		// Only an empty string gets the default. A null name is kept, and since Equals(null) is
		// false it matches no parameter.
		if (parameterName == string.Empty)
		{
			parameterName = m_DefaultParameterName;
		}

		Animator[] animatorList = telopRoot.GetComponentsInChildren<Animator>();

		for (int i = 0; i < animatorList.Length; ++i)
		{
			bool foundParameter = false;
			AnimatorControllerParameter[] parameters = animatorList[i].parameters;
			for (int j = 0; j < parameters.Length; ++j)
			{
				if (parameters[j].name.Equals(parameterName))
				{
					foundParameter = true;
					break;
				}
			}

			if (foundParameter)
			{
				animatorList[i].SetInteger(parameterName, parameterInt);
			}
		}
	}
	#endregion

	#region IsAnimationPlay
	public static bool IsTelopAnimationPlay(GameObject telopRoot)
	{
		if (telopRoot == null)
		{
			DebugCommon.Log("IsTelopAnimationPlay GameObject is Null");
			return false;
		}

		Animator[] animatorList = telopRoot.GetComponentsInChildren<Animator>();

		for (int i = 0; i < animatorList.Length; ++i)
		{
			// The first animator still moving decides the result, so the remaining animators are
			// not checked.
			if (AnimatorUtil.IsAnimationInTransition(animatorList[i]))
			{
				return true;
			}

			if (!AnimatorUtil.IsAnimationEnd(animatorList[i], 0))
			{
				return true;
			}
		}

		return false;
	}
	#endregion

}
