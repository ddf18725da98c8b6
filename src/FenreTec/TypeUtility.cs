/*
 * Reflection helpers. GetTypeFromName resolves a type name by scanning the types of every assembly
 * loaded in the current AppDomain. The Get...Info methods turn a type's public members into one
 * text block per member, built from "key:value" lines produced by the private WriteLine helpers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;

namespace FenreTec {
	public static class TypeUtility {
		/// <summary>
		/// 指定したTypeを取得します
		/// </summary>
		/// <example>
		/// code:
		/// TypeUtility.GetTypeFromName("UnityEngine.TestClass, UnityEngine");
		/// </example>
		public static Type GetTypeFromName(string name)
		{
			// Rebuilds the full type list from all loaded assemblies on every call; nothing is
			// cached.
			return GetTypeFromName(name, GetCurrentDomainAssembliesType());
		}
		
		static Type GetTypeFromName(string name, IEnumerable<Type> types)
		{
			foreach(var type in types)
			{
				// Matches the full name or the assembly-qualified name by exact, case-sensitive
				// comparison; the first match in assembly order wins, and null is returned when
				// nothing matches.
				if(string.Equals(type.FullName, name) || string.Equals(type.AssemblyQualifiedName, name))
				{
					return type;
				}
			}
			
			return null;
		}
		
		static IList<Type> GetCurrentDomainAssembliesType()
		{
			var assemblies = AppDomain.CurrentDomain.GetAssemblies();
			var types = new List<Type>();
			foreach(var assembly in assemblies)
			{
				// Assembly.GetTypes throws ReflectionTypeLoadException when an assembly holds a
				// type that cannot load, and that exception propagates to the caller.
				types.AddRange(assembly.GetTypes());
			}
			return types;
		}
		
		public static string[] GetFieldInfo(Type type)
		{
			var fieldInfo = new List<string>();
			// Public fields, both instance and static.
			var members = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static);
			foreach(var member in members)
			{
				var text = string.Empty;
				text += WriteLine("Name", member.Name);
				text += WriteLine("Declaring Type", member.DeclaringType);
				text += WriteLine("FieldType", member.FieldType);
				fieldInfo.Add(text);
			}
			return fieldInfo.ToArray();
		}
		
		public static string[] GetMethodInfo(Type type)
		{
			var methodInfo = new List<string>();
			// The parameterless GetMethods returns public instance and static methods, including
			// inherited ones, so property accessors (flagged by IsSpecialName) appear as well.
			var members = type.GetMethods();
			foreach(var member in members)
			{
				var text = string.Empty;
				text += WriteLine("Name", member.Name);
				text += WriteLine("IsAbstract", member.IsAbstract);
				text += WriteLine("IsFinal", member.IsFinal);
				text += WriteLine("IsPrivate", member.IsPrivate);
				text += WriteLine("IsPublic", member.IsPublic);
				text += WriteLine("IsStatic", member.IsStatic);
				text += WriteLine("IsVirtual", member.IsVirtual);
				text += WriteLine("IsSpecialName", member.IsSpecialName);
				text += WriteLine("IsConstructor", member.IsConstructor);
				text += WriteLine("ReturnType", member.ReturnType);
				var parameters = member.GetParameters();
				foreach(var param in parameters)
				{
					// One Parameter line for each parameter, giving its name, then its type.
					text += WriteLine("Parameter", param.Name, param.ParameterType);
				}
				methodInfo.Add(text);
			}
			return methodInfo.ToArray();
		}
		
		public static string[] GetPropertyInfo(Type type)
		{
			var propertyInfo = new List<string>();
			var members = type.GetProperties();
			foreach(var member in members)
			{
				var text = string.Empty;
				text += WriteLine("Name", member.Name);
				text += WriteLine("PropertyType", member.PropertyType);
				text += WriteLine("CanRead", member.CanRead);
				text += WriteLine("CanWrite", member.CanWrite);
				text += WriteLine("DeclaringType", member.DeclaringType);
				text += WriteLine("MemberType", member.MemberType);
				text += WriteLine("Module", member.Module.FullyQualifiedName);
				text += WriteLine("ReflectedType", member.ReflectedType);
				propertyInfo.Add(text);
			}
			return propertyInfo.ToArray();
		}
		
		static string WriteLine(string key, object value)
		{
			// value must be non-null, because ToString is called on it; ("Name", "x") gives
			// "Name:x\n".
			return key + ":" + value.ToString() + "\n";
		}
		
		static string WriteLine(string key, object value1, object value2)
		{
			return key + ":" + value1.ToString() + " " + value2.ToString() + "\n";
		}
	}
}
