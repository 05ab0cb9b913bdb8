/*
 * Drives each screen as the console host does. A test opens the scene so Start runs, calls the
 * public handlers, and moves game time with Engine.Step. It then checks texts, shown objects,
 * PlayerPrefs, Globale and the active scene. Ads and toasts are seen only as the console lines the
 * stubs write, captured through Consola, and connectionOverride turns the connection off and on
 * within a test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job, each screen built and driven as the start drives it.</summary>
public class TrabajosTests : Pantalla
{
	[Fact]
	public void StartScreenReadsSettingsWithMissingKeysOnAndGoesToMenu()
	{
		// Sound is saved off and copilot on, while vibration has no key. The globals are cleared
		// first, so the asserts show that the values were read, with the missing key taken as on.
		PlayerPrefs.SetInt("sonido", 0);
		PlayerPrefs.SetInt("copiloto", 1);
		Globale.sonido = Globale.vibracion = Globale.copiloto = false;

		InicioController inicio = Abre<InicioController>("Inicio");

		Assert.False(Globale.sonido);
		Assert.True(Globale.vibracion);
		Assert.True(Globale.copiloto);
		inicio.inicia();
		Assert.Equal("Menu", Escena());
	}

	[Fact]
	public void CarChoiceShowsCoinsAndWrapsThroughLockedAndFreeCars()
	{
		PlayerPrefs.SetInt("dineroFull", 1234);
		// Car 6 is marked bought. The sprite names follow the asserts: "c" for a free or bought
		// car and "b" for a locked one.
		PlayerPrefs.SetInt("c6Lock", 0);
		Globale.coche_act = 1;

		CocheController coche = Abre<CocheController>("Coche");

		Assert.Equal("1234", coche.dinerito.text);
		Assert.Equal("c1", coche.cocheImage.sprite.name);
		// Left from car 1 wraps to car 6. Two steps right then pass car 1 and stop on locked car
		// 2.
		coche.OnIzq();
		Assert.Equal("c6", coche.cocheImage.sprite.name);
		Assert.False(coche.texto_tap_unlock.activeInHierarchy);
		coche.OnDer();
		coche.OnDer();
		Assert.Equal("b2", coche.cocheImage.sprite.name);
		Assert.True(coche.texto_tap_unlock.activeInHierarchy);
	}

	[Fact]
	public void BuyingACarChargesAndSavesOrOpensNotEnough()
	{
		// Car 3 costs 1500, so 1600 coins leave 100. Car 4 then costs 2000, which is more than
		// 100, so its purchase opens the not-enough popup and changes nothing.
		PlayerPrefs.SetInt("dineroFull", 1600);
		Globale.coche_act = 3;
		CocheController coche = Abre<CocheController>("Coche");

		coche.OnTapUnlock();
		Assert.Equal("BUY THIS CAR\nFOR 1500$ ?", coche.pregunta_precio.text);
		Assert.True(coche.emergente_buy.activeInHierarchy);
		coche.OnYes();
		Assert.Equal(0, PlayerPrefs.GetInt("c3Lock", 1));
		Assert.Equal(100, PlayerPrefs.GetInt("dineroFull", 0));
		Assert.Equal("100", coche.dinerito.text);
		Assert.Equal("c3", coche.cocheImage.sprite.name);
		Assert.False(coche.emergente_buy.activeInHierarchy);

		coche.OnDer();
		coche.OnTapUnlock();
		coche.OnYes();
		Assert.True(coche.emergente_suficiente.activeInHierarchy);
		Assert.False(coche.emergente_buy.activeInHierarchy);
		Assert.Equal(1, PlayerPrefs.GetInt("c4Lock", 1));
		Assert.Equal(100, PlayerPrefs.GetInt("dineroFull", 0));
		coche.OnNo_Back();
		Assert.False(coche.emergente_suficiente.activeInHierarchy);
	}

	[Fact]
	public void VideoWatchedToTheEndPaysOnItsEvents()
	{
		PlayerPrefs.SetInt("dineroFull", 0);
		CocheController dejada = Abre<CocheController>("Coche");
		// This first screen is left while offline, and the later asserts show it adds no handler
		// to the shared video.
		AndroidNativeFunctions.connectionOverride = false;
		dejada.OnBack();
		AndroidNativeFunctions.connectionOverride = true;
		CocheController coche = Abre<CocheController>("Coche");
		// One frame lets the requested video load, since the stub's ads load from the next frame
		// on. OnVideo then plays the video instead of paying at once.
		Engine.Step(0.1f);

		coche.OnVideo();
		Assert.Equal("0", coche.dinerito.text);
		// The stub raises the video's opening, rewarded and closed events on the next frame, so
		// the coins change only inside this step.
		string salida = Consola(() => Engine.Step(0.1f));

		// The screen left without a connection no longer hears the shared video's events.
		Assert.Single(salida.Split('\n'), linea => linea.Contains("Opened event received"));
		Assert.Single(salida.Split('\n'), linea => linea.Contains("Rewarded event received"));
		Assert.Equal("100", coche.dinerito.text);
		Assert.Equal(100, PlayerPrefs.GetInt("dineroFull", 0));
	}

	[Fact]
	public void VideoNotLoadedPaysAtOnceWithAnInterstitialAndNoConnectionToasts()
	{
		PlayerPrefs.SetInt("dineroFull", 0);
		CocheController coche = Abre<CocheController>("Coche");

		// No frame has run, so no video has loaded: the 100 coins are paid at once, and the
		// interstitial asked for loads and shows on the next frame.
		coche.OnVideo();
		Assert.Equal("100", coche.dinerito.text);
		Assert.Contains("interstitial", Consola(() => Engine.Step(0.1f)));

		AndroidNativeFunctions.connectionOverride = false;
		coche = Abre<CocheController>("Coche");
		// Offline, the button only toasts and pays nothing. Back online with still no frame run,
		// it pays at once again, bringing the total to 200.
		Assert.Equal("[toast] You need internet connection", Consola(coche.OnVideo).Trim());
		Assert.Equal("100", coche.dinerito.text);
		AndroidNativeFunctions.connectionOverride = true;
		coche.OnVideo();
		Assert.Equal("200", coche.dinerito.text);
	}

	[Fact]
	public void ChoosingALockedCarToastsAndAFreeRaceGoesToCircuits()
	{
		Globale.es_torneo = false;
		Globale.coche_act = 2;
		CocheController coche = Abre<CocheController>("Coche");

		// Car 2 has no lock key, so it stays locked and the scene does not change.
		Assert.Equal("[toast] Blocked car!", Consola(coche.OnDone).Trim());
		Assert.Equal("Coche", Escena());
		coche.OnIzq();
		coche.OnDone();
		Assert.Equal("Circuitos", Escena());
		Assert.Equal(1, Globale.coche_act);
	}

	[Fact]
	public void TournamentSeedsTheTableAndLoadsTheRaceAfterFourSeconds()
	{
		Globale.es_torneo = true;
		Globale.etapa = 0;
		Globale.coche_act = 2;
		PlayerPrefs.SetInt("c2Lock", 0);
		PlayerPrefs.SetString("nombre_guardado", "ANA");
		// The table is filled with leftover values so the asserts can show that OnDone reseeds
		// every row.
		Tabla(new[] { "X", "Y", "Z", "W" }, new[] { 9, 9, 9, 9 }, new[] { 5f, 5f, 5f, 5f }, new[] { 5, 5, 5, 5 }, new[] { 5, 5, 5, 5 });
		CocheController coche = Abre<CocheController>("Coche");

		coche.OnDone();

		Assert.Equal("ANA", Globale.nombres[0]);
		Assert.Equal(2, Globale.coches[0]);
		for (int i = 1; i < 4; i++)
		{
			// Each rival gets a three-letter name from A to Y and a car from 1 to 6 other than the
			// player's.
			Assert.Matches("^[A-Y]{3}$", Globale.nombres[i]);
			Assert.InRange(Globale.coches[i], 1, 6);
			Assert.NotEqual(2, Globale.coches[i]);
		}
		Assert.True(Globale.tiempos.All(t => t == 0) && Globale.puntos.All(p => p == 0) && Globale.premios.All(p => p == 0));
		Assert.True(coche.loading.activeInHierarchy);

		// Escape released during the loading wait does not leave the screen. After 1 + 2.9 s the
		// race has not loaded; the 0.1 s frame reaches four seconds, and the frames after it let
		// the load through.
		Engine.Step(1f, KeyCode.Escape);
		Engine.Step(2.9f);
		Assert.Equal("Coche", Escena());
		Engine.Step(0.1f);
		Engine.Step(0.02f);
		Engine.Step(0.02f);
		Assert.Equal("Game", Escena());
		Assert.Equal(1, Globale.etapa);
	}

	[Fact]
	public void BackGoesToNameInATournamentAndToMenuOtherwise()
	{
		Globale.es_torneo = true;
		// In a tournament, the Back button returns to the name screen. Outside one, Escape
		// released for a single frame goes to the menu.
		Abre<CocheController>("Coche").OnBack();
		Assert.Equal("Nombre", Escena());

		Globale.es_torneo = false;
		Abre<CocheController>("Coche");
		Engine.Step(0.02f, KeyCode.Escape);
		Assert.Equal("Menu", Escena());
	}

	[Fact]
	public void StageResultsAddTimesRankAwardAndLoadTheNextStage()
	{
		Globale.etapa = 1;
		// ANA starts with 5 points and 40 prize and races 60 s. The rivals' stage times come from
		// tiempo_tramo[5].
		Tabla(new[] { "ANA", "BOB", "CAT", "DAN" }, new[] { 2, 3, 4, 5 }, new float[4], new[] { 5, 0, 0, 0 }, new[] { 40, 0, 0, 0 });
		Globale.tiempoCarrera = 60f;
		Globale.tiempo_tramo[5] = 61.5f;

		ClasificacionController tabla = Abre<ClasificacionController>("Clasificacion");

		// ANA's 60 s ranks first, so her points are 5 + 12 = 17 and her prize is 40 + 100 = 140.
		Assert.Equal(new[] { "ANA", "01:00:000", "17", "140", "c2" }, new[] { tabla.nom1.text, tabla.time1.text, tabla.puntos1.text, tabla.premio1.text, tabla.ima1.sprite.name });
		// BOB shows the 61.5 s set in tiempo_tramo[5] and takes the second-place award of 9 points
		// and 50.
		Assert.Equal(new[] { "BOB", "01:01:500", "9", "50", "c3" }, new[] { tabla.nom2.text, tabla.time2.text, tabla.puntos2.text, tabla.premio2.text, tabla.ima2.sprite.name });
		Assert.Equal(new[] { "6", "25", "1", "10" }, new[] { tabla.puntos3.text, tabla.premio3.text, tabla.puntos4.text, tabla.premio4.text });
		Assert.Equal("UNITED KINGDOM STAGE...", tabla.cab_loading.text);

		tabla.OnNext();
		Assert.True(tabla.loading.activeInHierarchy);
		// OnNext writes the new totals back into Globale.puntos before the next stage loads.
		Assert.Equal(new[] { 17, 9, 6, 1 }, Globale.puntos);
		Engine.Step(2f);
		Engine.Step(0.02f);
		Assert.Equal("Game2", Escena());
		Assert.Equal(2, Globale.etapa);
	}

	[Fact]
	public void TournamentEndPaysThePrizeAndBlinksThePosition()
	{
		Globale.sonido = true;
		PlayerPrefs.SetString("nombre_guardado", "ANA");
		PlayerPrefs.SetInt("dineroFull", 1000);
		// By points, ANA ranks second behind BOB's 33, so her 200 prize lifts the saved 1000 coins
		// to 1200.
		Tabla(new[] { "BOB", "ANA", "CAT", "DAN" }, new[] { 3, 2, 4, 5 }, new[] { 180f, 181f, 190f, 200f }, new[] { 33, 30, 18, 3 }, new[] { 250, 200, 75, 30 });

		FinTorneoController fin = Abre<FinTorneoController>("FinTorneo");

		Assert.Equal(1200, PlayerPrefs.GetInt("dineroFull", 0));
		Assert.Equal(new[] { "ANA", "30", "200", "POSITION 2" }, new[] { fin.mi_nombre.text, fin.mis_puntos.text, fin.mi_premio.text, fin.mi_posicion.text });
		Assert.Equal(184f / 255f, fin.mi_posicion.color.r);
		Assert.True(fin.musiquita.isPlaying);
		// The position text blinks every 0.2 s, going blank and then back.
		Engine.Step(0.2f);
		Assert.Equal(" ", fin.mi_posicion.text);
		Engine.Step(0.2f);
		Assert.Equal("POSITION 2", fin.mi_posicion.text);

		// Leaving the tournament end goes to the start screen.
		fin.OnExit();
		Assert.Equal("Inicio", Escena());
	}
}
