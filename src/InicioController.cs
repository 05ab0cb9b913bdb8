/*
 * Start copies the saved sound, vibration and copilot settings into Globale, each counted as on
 * when its key is missing or 1; inicia loads the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InicioController : MonoBehaviour
{
	void Start ()
	{
		if (PlayerPrefs.GetInt ("sonido",1) == 1)
		{
			Globale.sonido = true;
		} 
		else 
		{
			Globale.sonido = false;
		}

		if (PlayerPrefs.GetInt ("vibracion",1) == 1)
		{
			Globale.vibracion = true;
		} 
		else 
		{
			Globale.vibracion = false;
		}

		if (PlayerPrefs.GetInt ("copiloto",1) == 1) 
		{
			Globale.copiloto = true;
		} 
		else 
		{
			Globale.copiloto = false;
		}
	}

	private void Update()
	{
	}


	public void inicia()
	{
		SceneManager.LoadScene("Menu");
	}

}
