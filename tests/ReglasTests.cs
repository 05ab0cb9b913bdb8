/*
 * Rule checks that use the shared Pantalla setup. Each case fills the Globale table through Tabla,
 * opens the screen with Abre so that its Start has done the ranking or pricing before any assert,
 * and then reads the screen's texts and sprites or PlayerPrefs. The ranking test uses
 * Permutaciones to go over all 24 finishing orders of the four drivers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules under the jobs: ranking, time format, prices and which scene follows a stage.</summary>
public class ReglasTests : Pantalla
{
	/// <summary>
	/// Yields every order of the given values, with one empty array for empty input, so four values
	/// give 24 arrays. The Where filter drops equal values, so the values must be distinct.
	/// </summary>
	private static IEnumerable<int[]> Permutaciones(int[] resto)
	{
		if (resto.Length == 0)
			yield return new int[0];
		foreach (int primero in resto)
			foreach (int[] cola in Permutaciones(resto.Where(x => x != primero).ToArray()))
				yield return new[] { primero }.Concat(cola).ToArray();
	}

	[Fact]
	public void EveryOrderOfTheFourTotalsIsRankedWithEachRowKeptTogether()
	{
		// Totals 100 s apart, so the rivals' random stage times (under 10 s) can't change the order.
		foreach (int[] lugar in Permutaciones(new[] { 0, 1, 2, 3 }))
		{
			Globale.etapa = 1;
			Globale.tiempoCarrera = 0f;
			Globale.tiempo_tramo[5] = 0f;
			// lugar[i] is driver i's place, and its total is 100 × (place + 1). For lugar
			// {2,0,3,1}, N1 has 100 s and ranks first.
			Tabla(new[] { "N0", "N1", "N2", "N3" }, new[] { 1, 2, 3, 4 }, lugar.Select(l => 100f * (l + 1)).ToArray(), new[] { 10, 20, 30, 40 }, new[] { 0, 1000, 2000, 3000 });

			ClasificacionController tabla = Abre<ClasificacionController>("Clasificacion");

			string[] filas =
			{
				tabla.nom1.text + tabla.ima1.sprite.name + tabla.puntos1.text + tabla.premio1.text,
				tabla.nom2.text + tabla.ima2.sprite.name + tabla.puntos2.text + tabla.premio2.text,
				tabla.nom3.text + tabla.ima3.sprite.name + tabla.puntos3.text + tabla.premio3.text,
				tabla.nom4.text + tabla.ima4.sprite.name + tabla.puntos4.text + tabla.premio4.text,
			};
			int[] puntos = { 12, 9, 6, 1 };
			int[] premios = { 100, 50, 25, 10 };
			// For each row, d is the driver holding that place, and the row expects his name, car
			// c(d+1), and his points and prize with that place's award added. With lugar
			// {2,0,3,1}, row 0 is N1: "N1" + "c2" + "32" + "1100".
			string[] esperadas = Enumerable.Range(0, 4).Select(fila =>
			{
				int d = System.Array.IndexOf(lugar, fila);
				return "N" + d + "c" + (d + 1) + (10 * (d + 1) + puntos[fila]) + (1000 * d + premios[fila]);
			}).ToArray();
			Assert.Equal(esperadas, filas);
		}
	}

	[Fact]
	public void TimesShowAsMinutesSecondsAndMillisecondsTruncated()
	{
		Globale.etapa = 1;
		Globale.tiempoCarrera = 0f;
		Globale.tiempo_tramo[5] = 0f;
		Tabla(new[] { "ANA", "BOB", "CAT", "DAN" }, new[] { 1, 2, 3, 4 }, new[] { 125.4567f, 600f, 700f, 800f }, new int[4], new int[4]);
		// 125.4567 s gives 2 min, 5 s and 456.7 ms, shown as 456: the milliseconds are cut off,
		// not rounded up.
		Assert.Equal("02:05:456", Abre<ClasificacionController>("Clasificacion").time1.text);

		// FinTorneo reads the player's saved name. 59.9999 s must stay at 00:59:999 rather than
		// roll over to a minute.
		PlayerPrefs.SetString("nombre_guardado", "ANA");
		Tabla(new[] { "ANA", "BOB", "CAT", "DAN" }, new[] { 1, 2, 3, 4 }, new[] { 59.9999f, 600f, 700f, 800f }, new int[4], new int[4]);
		Assert.Equal("00:59:999", Abre<FinTorneoController>("FinTorneo").mi_tiempo.text);
	}

	[Fact]
	public void EachLockedCarChargesThePriceItAsks()
	{
		// Prices for cars 2 to 6, indexed by coche - 2. The coins equal the price, so a balance of
		// exactly 0 afterwards proves the charge.
		int[] precios = { 1000, 1500, 2000, 3000, 5000 };
		for (int coche = 2; coche <= 6; coche++)
		{
			int precio = precios[coche - 2];
			PlayerPrefs.SetInt("dineroFull", precio);
			Globale.coche_act = coche;
			CocheController pantalla = Abre<CocheController>("Coche");

			pantalla.OnTapUnlock();
			Assert.Equal("BUY THIS CAR\nFOR " + precio + "$ ?", pantalla.pregunta_precio.text);
			pantalla.OnYes();
			Assert.Equal(0, PlayerPrefs.GetInt("dineroFull", -1));
			// A lock key of 0 means bought. The default of 1 makes a key that was never written
			// fail the assert.
			Assert.Equal(0, PlayerPrefs.GetInt("c" + coche + "Lock", 1));
		}
	}

	[Fact]
	public void StageTwoNamesSwedenAndLeadsToGame3AndStageThreeEndsTheTournament()
	{
		PlayerPrefs.SetString("nombre_guardado", "ANA");
		Globale.tiempoCarrera = 0f;
		Globale.tiempo_tramo[5] = 0f;
		Tabla(new[] { "ANA", "BOB", "CAT", "DAN" }, new[] { 1, 2, 3, 4 }, new[] { 100f, 200f, 300f, 400f }, new int[4], new int[4]);
		Globale.etapa = 2;
		ClasificacionController tabla = Abre<ClasificacionController>("Clasificacion");
		Assert.Equal("SWEDEN STAGE...", tabla.cab_loading.text);
		// The first step runs two seconds of game time, and the scene is checked only after a
		// second frame, since a load asked for through LoadSceneAsync opens on the frame after.
		tabla.OnNext();
		Engine.Step(2f);
		Engine.Step(0.02f);
		Assert.Equal("Game3", Escena());

		// OnNext has moved etapa past stage two, so the reopened table offers the finish. Its
		// OnNext opens FinTorneo at once, with no frame stepped, and resets etapa to 0.
		tabla = Abre<ClasificacionController>("Clasificacion");
		Assert.Equal("FINISH!", tabla.texto_nextstage.text);
		tabla.OnNext();
		Assert.Equal("FinTorneo", Escena());
		Assert.Equal(0, Globale.etapa);
	}
}
