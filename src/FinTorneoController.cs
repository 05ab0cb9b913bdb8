/*
 * Shows the end-of-tournament result for the player. It finds the player's row in the Globale
 * tables by matching the saved name, adds that row's Globale.premios value to dineroFull, and
 * fills in the texts. Two coroutines then take turns blanking and restoring the position text
 * every 0.2 seconds for as long as the scene runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FinTorneoController : MonoBehaviour
{
	private int pos_usuario;
	private int moneyActual;

	public AudioSource musiquita;

	public Text mis_puntos;
	public Text mi_nombre;
	public Text mi_tiempo;
	public Text mi_posicion;
	public Text mi_premio;

	private string nombre_guardado = string.Empty;

	void Start ()
	{
		reproduce_sonido(musiquita);

		nombre_guardado = PlayerPrefs.GetString("nombre_guardado","YOU");

		pos_usuario = obtiene_pos_usuario ();

		moneyActual = PlayerPrefs.GetInt("dineroFull",0);

		// pos_usuario is 1-based, so the Globale array index is one less.
		moneyActual = moneyActual + Globale.premios[pos_usuario - 1];
        PlayerPrefs.SetInt("dineroFull", moneyActual);

		establece_datos ();
		Wait1 (0.2f);
	}

	private void reproduce_sonido(AudioSource soni)
	{
		if (Globale.sonido) 
		{
			if(soni.isPlaying)
				soni.Stop();

			soni.Play();
		}
	}

	//WAIT COROUTINES
	public void Wait1(float seconds)
	{
		StartCoroutine(_wait1(seconds));
	}
	/// <summary>
	/// _wait1 and _wait2 start each other, so the text blinks with no end condition.
	/// </summary>
	IEnumerator _wait1(float time)
	{
		yield return new WaitForSeconds(time);
		mi_posicion.text = " ";
		Wait2 (0.2f);
	}

	//WAIT COROUTINES
	public void Wait2(float seconds)
	{
		StartCoroutine(_wait2(seconds));
	}
	IEnumerator _wait2(float time)
	{
		yield return new WaitForSeconds(time);
		mi_posicion.text = "POSITION " + pos_usuario;
		Wait1 (0.2f);
	}



	private void Update()
	{
	}

	private void establece_datos()
	{
		mis_puntos.text = Globale.puntos [pos_usuario - 1].ToString ();
		mi_nombre.text = Globale.nombres [pos_usuario - 1];
		mi_tiempo.text = formato_tiempo (Globale.tiempos [pos_usuario - 1]);
		mi_posicion.text = "POSITION " + pos_usuario;

		switch (pos_usuario) 
		{
		// Each of the four positions gets its own text color; other values keep the existing
		// color.
		case 1:
			mi_posicion.color = new Vector4 (255.0f / 255.0f, 204.0f / 255.0f, 0.0f / 255.0f, 255.0f / 255.0f);
			break;
		case 2:
			mi_posicion.color = new Vector4 (184.0f / 255.0f, 184.0f / 255.0f, 184.0f / 255.0f, 255.0f / 255.0f);
			break;
		case 3:
			mi_posicion.color = new Vector4 (193.0f / 255.0f, 118.0f / 255.0f, 30.0f / 255.0f, 255.0f / 255.0f);
			break;
		case 4:
			mi_posicion.color = new Vector4 (214.0f / 255.0f, 3.0f / 255.0f, 3.0f / 255.0f, 255.0f / 255.0f);
			break;
		}


		mi_premio.text = Globale.premios [pos_usuario - 1].ToString ();
	}


	private string formato_tiempo(float tiempo)
	{
		// Example: 75.25 gives minutes 1, seconds 15 and floor(75250) % 1000 = 250, which formats
		// as "01:15:250".
		float minutes = Mathf.Floor(tiempo / 60); 
		float seconds = Mathf.Floor(tiempo % 60);
		float milliseconds = Mathf.Floor(tiempo * 1000);

		milliseconds %= 1000;
		return string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, milliseconds);
	}

	private int obtiene_pos_usuario()
	{
		// Returns the 1-based position of the last of the four rows whose name equals the saved
		// name, or 0 when none matches.
		int resultado_salida = 0;

		for (int i = 0; i < 4; i++) 
		{
			if (Globale.nombres [i].Equals(nombre_guardado)) 
			{
				resultado_salida = i + 1;
			}
		}
		return resultado_salida;
	}

	public void OnExit()
	{
		SceneManager.LoadScene("Inicio");
	}

}
