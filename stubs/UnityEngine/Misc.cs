// Stand-in for Unity's SystemInfo, LayerMask, IMGUI (GUI, GUILayout, GUIStyle, GUIContent) and asset bundles: values are held; nothing is drawn or downloaded.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get { return "Unity stand-in"; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}

	// Unity's built-in layers keep their numbers; the project's own layer names get 8, 9, ... in the order first asked.
	public struct LayerMask
	{
		private static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };

		public static int NameToLayer(string layerName)
		{
			int i = s_Names.IndexOf(layerName);
			if (i < 0 && !string.IsNullOrEmpty(layerName) && s_Names.Count < 32) { s_Names.Add(layerName); i = s_Names.Count - 1; }
			return i;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
			return mask;
		}
	}

	public sealed class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		public int fontSize;
		public static GUIStyle none { get { return new GUIStyle(); } }
		public static implicit operator GUIStyle(string str) { return new GUIStyle(); }
		public Vector2 CalcSize(GUIContent content) { return new Vector2(content.text.Length * fontSize, fontSize); }
	}

	public sealed class GUILayoutOption { }

	// Immediate-mode GUI draws nothing: no button is ever pressed and every field keeps its value.
	public class GUI
	{
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend) { }
	}

	public class GUILayout
	{
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
	}

	// No bundle is ever downloaded: a bundle holds no assets.
	public class AssetBundle : Object
	{
		public AssetBundleRequest LoadAssetAsync(string name) { return Done(); }
		public AssetBundleRequest LoadAllAssetsAsync() { return Done(); }
		private static AssetBundleRequest Done() { var r = new AssetBundleRequest(); r.Finish(); return r; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get { return null; } }
		public Object[] allAssets { get { return new Object[0]; } }
	}

	public class AssetBundleManifest : Object
	{
		public string[] GetDirectDependencies(string assetBundleName) { return new string[0]; }
	}

	public static class Caching
	{
		public static bool enabled { get { return true; } }
		public static bool ready { get { return true; } }
	}
}

namespace UnityEngine.Experimental.Rendering
{
	// The code only names this namespace.
	public enum GraphicsFormat { None = 0 }
}
