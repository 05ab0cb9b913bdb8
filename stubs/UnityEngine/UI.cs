// Stand-in for the Unity engine's UI and scene management: what the controllers call, and the part
// that the scene files would do, as none are written.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
		public Color color;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public class AsyncOperation
	{
	}

	public static class SceneManager
	{
		private static Scene active;
		private static readonly List<GameObject> objects = new List<GameObject>();

		public static Scene GetActiveScene()
		{
			return active;
		}

		/// <summary>
		/// Ends the open scene (its objects are destroyed, so OnDisable runs) and opens the next. Where
		/// this project has a class NAME + "Controller", that scene is built: a GameObject with the
		/// controller, each public field of an engine type filled with a fresh object named after the
		/// field (a GameObject starts hidden, as the overlays and popups do), then its Start runs.
		/// Objects made outside a scene's build outlive it.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			foreach (GameObject go in objects)
				Object.Destroy(go);
			objects.Clear();
			Engine.controller = null;
			active = new Scene { name = sceneName };

			Type type = typeof(SceneManager).Assembly.GetType(sceneName + "Controller");
			if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type))
				return;
			MonoBehaviour controller = (MonoBehaviour)NewObject(sceneName).AddComponent(type);
			foreach (FieldInfo field in type.GetFields())
				if (typeof(Object).IsAssignableFrom(field.FieldType))
					field.SetValue(controller, Fill(field.FieldType, field.Name));
			Engine.controller = controller;
			Engine.Call(controller, "Start");
		}

		private static GameObject NewObject(string name)
		{
			GameObject go = new GameObject(name);
			objects.Add(go);
			return go;
		}

		private static Object Fill(Type type, string name)
		{
			if (type == typeof(GameObject))
			{
				GameObject hidden = NewObject(name);
				hidden.SetActive(false);
				return hidden;
			}
			if (typeof(Component).IsAssignableFrom(type))
				return NewObject(name).AddComponent(type);
			Object o = (Object)Activator.CreateInstance(type);
			o.name = name;
			return o;
		}

		/// <summary>The scene opens on the next frame.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			Engine.nextFrame = () => LoadScene(sceneName);
			return new AsyncOperation();
		}
	}
}
