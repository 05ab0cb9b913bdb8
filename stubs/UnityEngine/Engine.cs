// Stand-in for the Unity engine, which can't be had outside Unity: objects, behaviours, coroutines
// and the frame loop, with only what the controllers call. Engine.Step is the frame that Unity runs
// on its own; here the start and the tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		/// <summary>
		/// Only GameObjects are destroyed: they turn inactive, are no longer found, and their
		/// behaviours get OnDisable and stop. Null is ignored.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null)
				return;
			go.SetActive(false);
			GameObject.all.Remove(go);
			foreach (Component c in go.components)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && Engine.behaviours.Remove(b))
					Engine.Call(b, "OnDisable");
			}
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		private bool active = true;

		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
		}

		public bool activeInHierarchy { get { return active; } }

		public void SetActive(bool value)
		{
			active = value;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return all.Find(go => go.tag == tag);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.name = name;
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour)
				Engine.behaviours.Add((MonoBehaviour)c);
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
	}

	public class Transform : Component
	{
		public Vector3 eulerAngles;

		/// <summary>Turns about the axis and keeps the angle turned.</summary>
		public void Rotate(Vector3 axis, float angle)
		{
			eulerAngles = eulerAngles + axis * angle;
		}
	}

	public class AudioSource : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Sprite : Object
	{
	}

	public class MonoBehaviour : Component
	{
		/// <summary>Runs the routine up to its first yield, as Unity does.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this, routine = routine };
			Engine.Advance(co);
			return co;
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		internal static KeyCode released;

		public static bool GetKeyUp(KeyCode key)
		{
			return key != KeyCode.None && key == released;
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	/// <summary>
	/// The frame loop. Step finishes a scene load asked for on the last frame, then calls Update on
	/// the live behaviours and resumes the coroutines whose wait has run out in game time.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static double now;
		internal static Action nextFrame;

		/// <summary>The controller of the scene open now, or null where the scene has none.</summary>
		public static MonoBehaviour controller { get; internal set; }

		public static void Step(float deltaTime, KeyCode released = KeyCode.None)
		{
			Action pending = nextFrame;
			nextFrame = null;
			if (pending != null)
				pending();

			now += deltaTime;
			Time.deltaTime = deltaTime;
			Input.released = released;
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (behaviours.Contains(b))
					Call(b, "Update");
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!behaviours.Contains(co.owner))
				{
					coroutines.Remove(co);
				}
				else if (now >= co.resumeAt)
				{
					coroutines.Remove(co);
					Advance(co);
				}
			}
			Input.released = KeyCode.None;
		}

		internal static void Advance(Coroutine co)
		{
			if (!co.routine.MoveNext())
				return;
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = now + (wait != null ? wait.seconds : 0);
			coroutines.Add(co);
		}

		/// <summary>Calls a message such as Start, Update or OnDisable where the behaviour has it.</summary>
		internal static void Call(MonoBehaviour b, string message)
		{
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
