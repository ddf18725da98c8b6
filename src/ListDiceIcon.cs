/// <summary>
/// Another dice icon that adds nothing beyond DiceIconBase's stored type.
/// </summary>
public class ListDiceIcon : DiceIconBase {

}
