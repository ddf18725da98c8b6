// Stand-in for the XLua plug-in's XLua.LuaEnv: DoString runs the Lua code on the MoonSharp interpreter,
// in one script state per LuaEnv, so globals set by one chunk are seen by the next.
using MoonSharp.Interpreter;

namespace XLua
{
	public class LuaEnv
	{
		private readonly Script script = new Script();

		public object[] DoString(string chunk)
		{
			DynValue result = script.DoString(chunk);
			return new object[] { result.ToObject() };
		}
	}
}
