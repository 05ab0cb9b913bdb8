/// <summary>
/// What the scenes hand each other: the settings read at the start screen, the chosen car and the
/// four-driver tournament table with its ranked *_orden copies. The race scenes of the full game
/// fill tiempoCarrera and tiempo_tramo.
/// </summary>
public static class Globale
{
	public static bool sonido;
	public static bool vibracion;
	public static bool copiloto;
	public static bool es_torneo;

	/// <summary>The tournament stage, 0 before a tournament.</summary>
	public static int etapa = 0;
	/// <summary>The chosen car, 1 to 6.</summary>
	public static int coche_act = 1;

	public static int[] coches = new int[4];
	public static string[] nombres = { string.Empty, string.Empty, string.Empty, string.Empty };
	public static float[] tiempos = new float[4];
	public static int[] puntos = new int[4];
	public static int[] premios = new int[4];

	public static int[] coches_orden = new int[4];
	public static string[] nombres_orden = { string.Empty, string.Empty, string.Empty, string.Empty };
	public static float[] tiempos_orden = new float[4];
	public static int[] puntos_orden = new int[4];
	public static int[] premios_orden = new int[4];

	/// <summary>The six car numbers, shuffled to give the rivals their cars.</summary>
	public static int[] coch_originales = { 1, 2, 3, 4, 5, 6 };

	/// <summary>The player's time in the last race.</summary>
	public static float tiempoCarrera;
	/// <summary>The last race's section times; the rivals' stage times are based on index 5.</summary>
	public static float[] tiempo_tramo = new float[6];
}
