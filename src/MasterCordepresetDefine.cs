/// <summary>
/// Holds the numeric IDs of two presets: a girl's uniform and a boy's uniform.
/// </summary>
public class MasterCordepresetDefine
{
	public enum ID {
		GIRL_UNIFORM01 = 1, //!!<[女の子の制服]
		BOY_UNIFORM01 = 2, //!!<[男の子の制服]
	};
}
