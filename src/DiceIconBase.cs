/*
 * Component holding a dice type, set through Initialize and read through diceType.
 */
using UnityEngine;

public class DiceIconBase : MonoBehaviour {

	private GameDefs.DiceType m_DiceType;

	public GameDefs.DiceType diceType {
		get {return m_DiceType;}
	}

	public void Initialize(GameDefs.DiceType type)
	{
		m_DiceType = type;
	}

}
