using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with the last screen closed, no saved values and a connection; it sets the Globale
/// fields that it reads.
/// </summary>
public abstract class Pantalla
{
	protected Pantalla()
	{
		AndroidNativeFunctions.connectionOverride = true;
		SceneManager.LoadScene("Menu");
		PlayerPrefs.DeleteAll();
	}

	protected static T Abre<T>(string escena) where T : MonoBehaviour
	{
		SceneManager.LoadScene(escena);
		return (T)Engine.controller;
	}

	protected static string Escena()
	{
		return SceneManager.GetActiveScene().name;
	}

	/// <summary>What the action wrote to the console: toasts, ads and prints.</summary>
	protected static string Consola(Action accion)
	{
		TextWriter antes = Console.Out;
		StringWriter salida = new StringWriter();
		Console.SetOut(salida);
		try
		{
			accion();
		}
		finally
		{
			Console.SetOut(antes);
		}
		return salida.ToString();
	}

	protected static void Tabla(string[] nombres, int[] coches, float[] tiempos, int[] puntos, int[] premios)
	{
		nombres.CopyTo(Globale.nombres, 0);
		coches.CopyTo(Globale.coches, 0);
		tiempos.CopyTo(Globale.tiempos, 0);
		puntos.CopyTo(Globale.puntos, 0);
		premios.CopyTo(Globale.premios, 0);
	}
}
