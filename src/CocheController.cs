/*
 * Runs the car-selection screen: Start reads the saved money total and per-car lock flags from
 * PlayerPrefs, then shows the current car as a locked or unlocked sprite. OnIzq and OnDer cycle
 * through cars 1 to 6. OnTapUnlock, OnYes and OnNo_Back drive the purchase popups. OnVideo and the
 * rewarded-video handlers add 100 to the money total. OnDone commits the choice to Globale: in
 * tournament mode it fills the four-row race table, shows the loading overlay and starts a 4
 * second coroutine whose flag Update turns into an async load of the Game scene; otherwise it
 * loads Circuitos.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using GoogleMobileAds.Api;
using System;

public class CocheController : MonoBehaviour
{
	public Image cocheImage;

	/// <summary>
	/// The c sprites are shown for unlocked cars and the b sprites for locked ones; the digit
	/// matches the value of cocheActual.
	/// </summary>
	public Sprite c1;
	public Sprite c2;
	public Sprite c3;
	public Sprite c4;
	public Sprite c5;
	public Sprite c6;

	public Sprite b1;
	public Sprite b2;
	public Sprite b3;
	public Sprite b4;
	public Sprite b5;
	public Sprite b6;

	public GameObject texto_tap_unlock;

	public Text dinerito;
	public Text pregunta_precio;

	public GameObject emergente_buy;
	public GameObject emergente_suficiente;

	/// <summary>
	/// moneyActual mirrors the saved key dineroFull. cocheActual is the car on display, from 1 to
	/// 6, and only reaches Globale.coche_act through OnDone.
	/// </summary>
	private int moneyActual;
	private int cocheActual;

	private int precio_objetivo;

	/// <summary>
	/// Car 1 is never locked; the other five flags come from the keys c2Lock to c6Lock and are
	/// cleared only by OnYes.
	/// </summary>
	private bool esta1bloqueado,esta2bloqueado,esta3bloqueado,esta4bloqueado,esta5bloqueado,esta6bloqueado;

	public GameObject loading;
	/// <summary>
	/// Set by the _wait coroutine and cleared by Update on the frame that starts the scene load.
	/// </summary>
	private bool esta_cargado;
	private string nombre_guardado = string.Empty;

	public Transform target;

	private string clave_video;

	private RewardBasedVideoAd rewardBasedVideo;
	private AdRequest request_v;

	/// <summary>
	/// Set when init_video found a connection and attached the handlers; until then OnVideo calls
	/// init_video again.
	/// </summary>
	private bool tiene_publi_video=false;
	/// <summary>
	/// Only HandleRewardBasedVideoRewarded_v sets this to true; Started and Closed reset it, so a
	/// reward counts only if it arrives between those two events.
	/// </summary>
	private bool video_terminado = false;

	void Start ()
	{
		if (Globale.sonido) 
		{
			AudioListener.volume = 1;
		} 
		else 
		{
			AudioListener.volume = 0;
		}

		nombre_guardado = PlayerPrefs.GetString("nombre_guardado","YOU");

		moneyActual = PlayerPrefs.GetInt("dineroFull",0);
		dinerito.text = moneyActual.ToString();

		esta1bloqueado = false;

		// A missing key reads as 1, so every car from 2 to 6 starts locked until OnYes writes 0
		// for it.
		if (PlayerPrefs.GetInt ("c2Lock",1) == 1) 
		{
			esta2bloqueado = true;
		} 
		else 
		{
			esta2bloqueado = false;
		}

		if (PlayerPrefs.GetInt ("c3Lock",1) == 1) 
		{
			esta3bloqueado = true;
		} 
		else 
		{
			esta3bloqueado = false;
		}

		if (PlayerPrefs.GetInt ("c4Lock",1) == 1) 
		{
			esta4bloqueado = true;
		} 
		else 
		{
			esta4bloqueado = false;
		}

		if (PlayerPrefs.GetInt ("c5Lock",1) == 1) 
		{
			esta5bloqueado = true;
		} 
		else 
		{
			esta5bloqueado = false;
		}

		if (PlayerPrefs.GetInt ("c6Lock",1) == 1) 
		{
			esta6bloqueado = true;
		} 
		else 
		{
			esta6bloqueado = false;
		}

		cocheActual = Globale.coche_act;

		// Must run after all the lock flags are read, because inicia_coche picks the sprite from
		// them.
		inicia_coche();

		init_video();
	}
		
	private void init_video()
	{
        // With no connection, no handlers are attached and no ad is requested; OnVideo calls this
        // again once a connection exists.
        if (!AndroidNativeFunctions.isConnectInternet())
        {
            tiene_publi_video = false;
        }
        else
        {
            tiene_publi_video = true;
            clave_video = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

            this.rewardBasedVideo = RewardBasedVideoAd.Instance;
            this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded_v;
            this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad_v;
            this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened_v;
            this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted_v;
            this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded_v;
            this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed_v;
            this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication_v;

            // The first load starts right away so an ad may already be ready when OnVideo is
            // tapped.
            this.RequestRewardedVideo();
        }
	}

	private void RequestRewardedVideo()
	{
		request_v = new AdRequest.Builder().Build();
		this.rewardBasedVideo.LoadAd(request_v, clave_video);
	}

	public void HandleRewardBasedVideoLoaded_v(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
	}

	public void HandleRewardBasedVideoFailedToLoad_v(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print(
			"HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);

		// A failed load asks for a new ad at once, so loading keeps retrying as long as failures
		// arrive.
		this.RequestRewardedVideo();
	}

	public void HandleRewardBasedVideoOpened_v(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
	}

	public void HandleRewardBasedVideoStarted_v(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
		video_terminado = false;
	}

	public void HandleRewardBasedVideoClosed_v(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoClosed event received");

		// The next ad is requested before the reward is handled, so one is loading for the next
		// tap.
		this.RequestRewardedVideo();

		// Example: the reward arrived and the money total was 250, so it becomes 350 and is
		// written to dineroFull. If the player closes the video early, nothing is added and the
		// popups are only hidden.
		if (video_terminado) 
		{
			video_terminado = false;
			emergente_buy.SetActive (false);
			emergente_suficiente.SetActive (false);
			moneyActual = moneyActual + 100;
            PlayerPrefs.SetInt("dineroFull", moneyActual);
			dinerito.text = moneyActual.ToString ();
		} 
		else 
		{
			emergente_buy.SetActive (false);
			emergente_suficiente.SetActive (false);
		}
	}

	public void HandleRewardBasedVideoRewarded_v(object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;
		MonoBehaviour.print(
			"HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);

		video_terminado = true;
	}

	public void HandleRewardBasedVideoLeftApplication_v(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
	}

	void OnEnable()
	{
		// Attaches the handlers again when the screen resumes after OnDisable removed them.
		if (rewardBasedVideo != null)
		{
			// Unity runs OnEnable before Start on first activation, so rewardBasedVideo is still
			// null then and Start makes the first call. Here init_video also requests a fresh ad.
			init_video();
		}
	}

	void OnDisable()
	{
        // All seven handlers leave the shared RewardBasedVideoAd instance, with or without a connection.
        if (rewardBasedVideo != null)
        {
            rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded_v;
            rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad_v;
            rewardBasedVideo.OnAdOpening -= this.HandleRewardBasedVideoOpened_v;
            rewardBasedVideo.OnAdStarted -= this.HandleRewardBasedVideoStarted_v;
            rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded_v;
            rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed_v;
            rewardBasedVideo.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication_v;
        }
	}

	private void inicia_coche()
	{
		// A value outside 1 to 6 leaves the sprite and the unlock label as they were. The label is
		// shown only for a locked car.
		switch (cocheActual) 
		{
		case 1:
			if(esta1bloqueado)
			{
				texto_tap_unlock.SetActive (true);
				cocheImage.sprite = b1;
			}
			else
			{
				texto_tap_unlock.SetActive (false);
				cocheImage.sprite = c1;
			}
			break;
		case 2:
			if(esta2bloqueado)
			{
				texto_tap_unlock.SetActive (true);
				cocheImage.sprite = b2;
			}
			else
			{
				texto_tap_unlock.SetActive (false);
				cocheImage.sprite = c2;
			}
			break;
		case 3:
			if(esta3bloqueado)
			{
				texto_tap_unlock.SetActive (true);
				cocheImage.sprite = b3;
			}
			else
			{
				texto_tap_unlock.SetActive (false);
				cocheImage.sprite = c3;
			}
			break;
		case 4:
			if(esta4bloqueado)
			{
				texto_tap_unlock.SetActive (true);
				cocheImage.sprite = b4;
			}
			else
			{
				texto_tap_unlock.SetActive (false);
				cocheImage.sprite = c4;
			}
			break;
		case 5:
			if(esta5bloqueado)
			{
				texto_tap_unlock.SetActive (true);
				cocheImage.sprite = b5;
			}
			else
			{
				texto_tap_unlock.SetActive (false);
				cocheImage.sprite = c5;
			}
			break;
		case 6:
			if(esta6bloqueado)
			{
				texto_tap_unlock.SetActive (true);
				cocheImage.sprite = b6;
			}
			else
			{
				texto_tap_unlock.SetActive (false);
				cocheImage.sprite = c6;
			}
			break;
		}
	}

	private void Update()
	{
		if (Input.GetKeyUp (KeyCode.Escape)) 
		{
			// Back is ignored while the loading overlay is up, which OnDone turns on in tournament
			// mode.
			if (!loading.activeInHierarchy) 
			{
				if (Globale.es_torneo)
					UnityManager.GetActiveUnityManager.LoadSceneMute ("Nombre");
				else
					UnityManager.GetActiveUnityManager.LoadSceneMute ("Menu");
			}
		}

		if (esta_cargado) 
		{
			// Clearing the flag first makes LoadSceneAsync run only once.
			esta_cargado = false;
			SceneManager.LoadSceneAsync("Game");
		}

		rotacion();
	}

	public void OnBack()
	{
		if (Globale.es_torneo)
			UnityManager.GetActiveUnityManager.LoadSceneMute ("Nombre");
		else
			UnityManager.GetActiveUnityManager.LoadSceneMute ("Menu");
	}

	public void OnDone()
	{
		// A locked car only shows a toast. For an unlocked car in tournament mode, the choice is
		// recorded in slot 0, the object tagged Musica is destroyed and the 4 second wait starts.
		// Outside tournament mode Circuitos loads at once.
		switch (cocheActual) 
		{
		case 1:
			if(!esta1bloqueado)
			{
				Globale.coche_act = 1;
				if(Globale.es_torneo)
				{
					Globale.coches[0] = 1;
					Destroy(GameObject.FindGameObjectWithTag("Musica"));
					loading.SetActive(true);
					WaitCarrera(4f);
				}
				else
					SceneManager.LoadScene("Circuitos");
			}
			else
			{
				AndroidNativeFunctions.ShowToast("Blocked car!");
			}
			break;
		case 2:
			if(!esta2bloqueado)
			{
				Globale.coche_act = 2;
				if(Globale.es_torneo)
				{
					Globale.coches[0] = 2;
					Destroy(GameObject.FindGameObjectWithTag("Musica"));
					loading.SetActive(true);
					WaitCarrera(4f);
				}
				else
					SceneManager.LoadScene("Circuitos");
			}
			else
			{
				AndroidNativeFunctions.ShowToast("Blocked car!");
			}
			break;
		case 3:
			if(!esta3bloqueado)
			{
				Globale.coche_act = 3;
				if(Globale.es_torneo)
				{
					Globale.coches[0] = 3;
					Destroy(GameObject.FindGameObjectWithTag("Musica"));
					loading.SetActive(true);
					WaitCarrera(4f);
				}
				else
					SceneManager.LoadScene("Circuitos");
			}
			else
			{
				AndroidNativeFunctions.ShowToast("Blocked car!");
			}
			break;
		case 4:
			if(!esta4bloqueado)
			{
				Globale.coche_act = 4;
				if(Globale.es_torneo)
				{
					Globale.coches[0] = 4;
					Destroy(GameObject.FindGameObjectWithTag("Musica"));
					loading.SetActive(true);
					WaitCarrera(4f);
				}
				else
					SceneManager.LoadScene("Circuitos");
			}
			else
			{
				AndroidNativeFunctions.ShowToast("Blocked car!");
			}
			break;
		case 5:
			if(!esta5bloqueado)
			{
				Globale.coche_act = 5;
				if(Globale.es_torneo)
				{
					Globale.coches[0] = 5;
					Destroy(GameObject.FindGameObjectWithTag("Musica"));
					loading.SetActive(true);
					WaitCarrera(4f);
				}
				else
					SceneManager.LoadScene("Circuitos");
			}
			else
			{
				AndroidNativeFunctions.ShowToast("Blocked car!");
			}
			break;
		case 6:
			if(!esta6bloqueado)
			{
				Globale.coche_act = 6;
				if(Globale.es_torneo)
				{
					Globale.coches[0] = 6;
					Destroy(GameObject.FindGameObjectWithTag("Musica"));
					loading.SetActive(true);
					WaitCarrera(4f);
				}
				else
					SceneManager.LoadScene("Circuitos");
			}
			else
			{
				AndroidNativeFunctions.ShowToast("Blocked car!");
			}
			break;
		}

		// Runs after the switch in every case, including a locked car or non-tournament mode, and
		// rewrites all four table rows each time.
		datos_iniciales_tabla();
	}

	private void reshuffle(string[] texts)
	{
		// In-place Fisher–Yates shuffle: the int overload of Random.Range excludes its upper
		// bound, so r runs from t to Length−1.
		for (int t = 0; t < texts.Length; t++) 
		{
			string tmp = texts[t];
			int r = UnityEngine.Random.Range(t, texts.Length);
			texts[t] = texts[r];
			texts[r] = tmp;
		}
	}

	private void reshuffle_int(int[] nums)
	{
		for (int t = 0; t < nums.Length; t++) 
		{
			int tmp = nums[t];
			int r = UnityEngine.Random.Range (t, nums.Length);
			nums [t] = nums [r];
			nums [r] = tmp;
		}
	}

	private void datos_iniciales_tabla()
	{
		// Row 0 is the player, with the saved name and zeroed values. Rows 1 to 3 are rivals.
		Globale.coches [0] = Globale.coche_act;
		Globale.nombres [0] = nombre_guardado;
		Globale.tiempos [0] = 0.0f;
		Globale.puntos [0] = 0;
		Globale.premios [0] = 0;

		for (int i = 1; i < 4; i++) 
		{
			do
			{
				// Each rival reshuffles the whole array and takes element i−1, repeating until
				// that car differs from the player's. Rivals are compared only with the player's
				// car, not with each other.
				reshuffle_int(Globale.coch_originales);
				Globale.coches [i] = Globale.coch_originales[i-1];
			}while(Globale.coches [i] == Globale.coche_act);

			do
			{
				// Names are drawn again until one differs from the saved name.
				Globale.nombres [i] = genera_nombre ();
			}while(Globale.nombres[i].Equals(nombre_guardado));

			Globale.tiempos [i] = 0.0f;
			Globale.puntos [i] = 0;
			Globale.premios [i] = 0;
		}
	}

	public string genera_nombre()
	{
		int varLetraNom1, varLetraNom2,varLetraNom3;

		// The int overload excludes 90, so each value is a character code from 65 to 89, giving
		// three uppercase letters A through Y.
		varLetraNom1=UnityEngine.Random.Range(65, 90);
		varLetraNom2=UnityEngine.Random.Range(65, 90);
		varLetraNom3=UnityEngine.Random.Range(65, 90);

		return string.Empty + (char)varLetraNom1 +(char)varLetraNom2 + (char)varLetraNom3;
	}


	public void OnIzq()
	{
		// Wraps around: from car 1 the left button goes to car 6, and OnDer goes from 6 back to 1.
		if (cocheActual > 1) 
		{
			cocheActual = cocheActual - 1;
		} 
		else 
		{
			cocheActual = 6;
		}
		inicia_coche ();
	}

	public void OnDer()
	{
		if (cocheActual < 6)
		{
			cocheActual = cocheActual + 1;
		} 
		else 
		{
			cocheActual = 1;
		}
		inicia_coche ();
	}

	public void OnTapUnlock()
	{
		// Car 1 has no unlock step; the others open the buy popup only while still locked.
		switch (cocheActual) 
		{
		case 1:
			break;
		case 2:
			if(esta2bloqueado)
			{
				desbloquea_coche();
			}
			break;
		case 3:
			if (esta3bloqueado) 
			{
				desbloquea_coche();
			}
			break;
		case 4:
			if (esta4bloqueado) 
			{
				desbloquea_coche();
			}
			break;
		case 5:
			if (esta5bloqueado) 
			{
				desbloquea_coche();
			}
			break;
		case 6:
			if (esta6bloqueado) 
			{
				desbloquea_coche();
			}
			break;
		}
	}

	public void OnYes()
	{
		precio_objetivo = get_precio_objetivo ();

		// Example: with 1200 and car 3 (price 1500), only the not-enough popup shows. With car 2
		// (price 1000), the car unlocks and 200 remains.
		if (moneyActual >= precio_objetivo) 
		{
			if (cocheActual == 2)
			{
				esta2bloqueado = false;
				PlayerPrefs.SetInt ("c2Lock",0);
			} 
			else if (cocheActual == 3) 
			{
				esta3bloqueado = false;
				PlayerPrefs.SetInt ("c3Lock",0);
			} 
			else if (cocheActual == 4) 
			{
				esta4bloqueado = false;
				PlayerPrefs.SetInt ("c4Lock",0);
			} 
			else if (cocheActual == 5) 
			{
				esta5bloqueado = false;
				PlayerPrefs.SetInt ("c5Lock",0);
			} 
			else if (cocheActual == 6) 
			{
				esta6bloqueado = false;
				PlayerPrefs.SetInt ("c6Lock",0);
			}
			moneyActual = moneyActual - precio_objetivo;
            PlayerPrefs.SetInt("dineroFull", moneyActual);
			// Save flushes both the cleared lock key and the new money total.
			PlayerPrefs.Save ();
			dinerito.text = "" + moneyActual;
			inicia_coche ();
			emergente_buy.SetActive (false);
			emergente_suficiente.SetActive (false);
		}
		else
		{
			emergente_buy.SetActive (false);
			emergente_suficiente.SetActive (true);
		}
	}

	public void OnNo_Back()
	{
		emergente_buy.SetActive (false);
		emergente_suficiente.SetActive (false);
	}

	public void OnVideo()
	{
        if (AndroidNativeFunctions.isConnectInternet())
        {
            // The connection may have come after Start, so the ad object is made here then.
            if (!tiene_publi_video)
            {
                init_video();
            }
            // When an ad is ready it is shown, and the 100 is added later by the Closed handler.
            if (this.rewardBasedVideo.IsLoaded())
            {
                this.rewardBasedVideo.Show();
                emergente_buy.SetActive(false);
                emergente_suficiente.SetActive(false);
            }
            else
            {
                // With no ad loaded, this requests a new one, calls ForcePub and adds 100 at once,
                // without waiting for any reward event.
                RequestRewardedVideo();
                UnityManager.GetActiveUnityManager.ForcePub();
                moneyActual = moneyActual + 100;
                PlayerPrefs.SetInt("dineroFull", moneyActual);
                dinerito.text = moneyActual.ToString();
                emergente_buy.SetActive(false);
                emergente_suficiente.SetActive(false);
            }
        }
        else
        {
            AndroidNativeFunctions.ShowToast("You need internet connection");
        }
	}

	private void desbloquea_coche()
	{
        // These displayed prices repeat the ones in get_precio_objetivo, so a price change has to
        // be made in both places.
        if(cocheActual == 2)
        {
			pregunta_precio.text = "BUY THIS CAR" + "\n" + "FOR " + 1000 + "$" + " ?";
        }
        else if(cocheActual == 3)
        {
			pregunta_precio.text = "BUY THIS CAR" + "\n" + "FOR " + 1500 + "$" + " ?";
        }
        else if(cocheActual == 4)
        {
			pregunta_precio.text = "BUY THIS CAR" + "\n" + "FOR " + 2000 + "$" + " ?";
        }
        else if(cocheActual == 5)
        {
			pregunta_precio.text = "BUY THIS CAR" + "\n" + "FOR " + 3000 + "$" + " ?";
        }
        else if(cocheActual == 6)
        {
			pregunta_precio.text = "BUY THIS CAR" + "\n" + "FOR " + 5000 + "$" + " ?";
        }

		emergente_buy.SetActive (true);
		emergente_suficiente.SetActive (false);
	}

	private int get_precio_objetivo()
	{
		// Car 1 and any value outside 2 to 6 give 0.
		int precio_objetivo = 0;

		switch (cocheActual) 
		{
		case 2:
			precio_objetivo = 1000;
			break;
		case 3:
			precio_objetivo = 1500;
			break;
		case 4:
			precio_objetivo = 2000;
			break;
		case 5:
			precio_objetivo = 3000;
			break;
		case 6:
			precio_objetivo = 5000;
			break;
		}
	
		return precio_objetivo;
	}

	//WAIT COROUTINES
	public void WaitCarrera(float seconds)
	{
		// The coroutine only sets flags; the scene itself is loaded by Update on the next frame.
		StartCoroutine(_wait(seconds));
	}
	IEnumerator _wait(float time)
	{
		yield return new WaitForSeconds(time);
		esta_cargado = true;
		// Globale.etapa is set to 1 just before Update starts loading Game.
		Globale.etapa = 1;
	}

	private void rotacion()
	{
		// 720 degrees per second scaled by frame time gives two full turns per second at any frame
		// rate.
		target.Rotate(Vector3.back, 720 * Time.deltaTime);
	}
}
