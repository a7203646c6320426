// Test helper: starts the app in the player with its own data folder, and reads what it printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using StandIn.Player;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public sealed class App
	{
		readonly StringWriter m_out = new StringWriter();
		public readonly Player Player;

		public readonly string Data;

		/// <summary>Starts the app on a new data folder (a first start), or on the folder of an earlier run.</summary>
		public App(string data = null, string assets = null)
		{
			Data = data ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Data);
			Engine.Out = m_out;
			ResetStatics();
			Player = new Player(Data, assets);
		}

		static Dictionary<FieldInfo, object> s_initial;

		/// <summary>
		/// A new start of the app is a new process: the static fields of the app and of the outside packages
		/// go back to the values they had when first read. The engine and the partner server stand-in keep theirs.
		/// </summary>
		static void ResetStatics()
		{
			if (s_initial == null)
			{
				var types = typeof(GameManager).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()
					.Where(t => t.Namespace == null || !(t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("StandIn"))));
				s_initial = types.Where(t => !t.ContainsGenericParameters)
					.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
			}
			foreach (var pair in s_initial) pair.Key.SetValue(null, pair.Value);
			AudioListener.volume = 1f;
		}

		public App Do(params string[] lines) { foreach (string l in lines) Player.Do(l); return this; }
		public string Output => m_out.ToString();
		public GameObject Go(string name) => Player.Object(name);
		public T Get<T>(string name) where T : Component => Player.Object(name).GetComponent<T>();
		public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
	}
}
