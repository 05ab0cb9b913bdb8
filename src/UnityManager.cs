using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The one manager that outlives the scenes: loads scenes for the controllers and forces an
/// interstitial ad.
/// </summary>
public class UnityManager : MonoBehaviour
{
	private static UnityManager manager_activo;

	/// <summary>
	/// No scene places the manager, so it is made on first use.
	/// </summary>
	public static UnityManager GetActiveUnityManager
	{
		get
		{
			if (manager_activo == null)
				manager_activo = new GameObject("UnityManager").AddComponent<UnityManager>();
			return manager_activo;
		}
	}

	public void LoadSceneMute(string nombre)
	{
		SceneManager.LoadScene(nombre);
	}

	/// <summary>
	/// Asks for an interstitial and shows it once it has loaded.
	/// </summary>
	public void ForcePub()
	{
		InterstitialAd interstitial = new InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
		interstitial.OnAdLoaded += (sender, args) => interstitial.Show();
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}
}
