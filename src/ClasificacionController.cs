/*
 * Builds the standings screen shown after a stage of a four-entry race, and moves the game on to
 * the next stage. On Start it adds this stage's times to the running totals in the shared static
 * Globale arrays. It then ranks the four entries by total time into the parallel *_orden arrays
 * and fills four UI rows from them, adding points and prize money by position. OnNext copies the
 * ranked arrays back over the base arrays, so index order in the base arrays follows the current
 * standings. It then either waits two seconds and loads the next stage scene, or resets the stage
 * counter and loads the tournament end scene. Meanwhile Update spins a target transform every
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Relies on Globale's five base arrays (coches, nombres, tiempos, puntos, premios) and their
/// *_orden counterparts holding at least four entries each. Every copy in this class moves all five
/// values of one index together, so the same index keeps describing the same entry.
/// </summary>
public class ClasificacionController : MonoBehaviour {

    /// <summary>
    /// The suffix 1 to 4 on these row widgets is the finishing position, so row 1 shows index 0 of
    /// the *_orden arrays, row 2 shows index 1, and so on.
    /// </summary>
    public Text pos1, pos2, pos3, pos4;
    public Image ima1, ima2, ima3, ima4;
    public Text nom1, nom2, nom3, nom4;
    public Text time1, time2, time3, time4;
    public Text puntos1, puntos2, puntos3, puntos4;
    public Text premio1, premio2, premio3, premio4;
    /// <summary>
    /// Car sprites that establece_ima_coche picks for car numbers 1 to 6.
    /// </summary>
    public Sprite c1, c2, c3, c4, c5, c6;
    /// <summary>
    /// Loading panel, which OnNext activates only when the stage counter is below 3.
    /// </summary>
    public GameObject loading;
    /// <summary>
    /// Header of the loading panel, set in Start according to Globale.etapa.
    /// </summary>
    public Text cab_loading;
    /// <summary>
    /// This class overwrites this text only when Globale.etapa is 3, and then only with "FINISH!".
    /// </summary>
    public Text texto_nextstage;
    /// <summary>
    /// Transform that rotacion spins on every frame.
    /// </summary>
    public Transform target;

	// Use this for initialization
	void Start () {
        // Must run before the sort, because it adds this stage's time to each entry's running
        // total and the ranking uses those totals.
        establece_tiempos_sin_orden();

        // Ranks on Globale.tiempos after the additions; establece_datos below reads only the
        // *_orden arrays this call fills.
        ordena_arrays(Globale.tiempos);

        // The texts are picked from the stage counter as it stands before _wait increments it. For
        // any etapa other than 1, 2 or 3, neither text is changed and the scene's own text stays.
        if (Globale.etapa == 1)
        {
            cab_loading.text = "UNITED KINGDOM STAGE...";
        }
        else if (Globale.etapa == 2)
        {
            cab_loading.text = "SWEDEN STAGE...";
        }
        else if (Globale.etapa == 3)
        {
            texto_nextstage.text = "FINISH!";
        }

        // Runs last because it shows, and adds to, the ranked arrays that ordena_arrays has just
        // filled.
        establece_datos();

    }

    /// <summary>
    /// Orders four entries with fixed comparisons. Each top branch puts the entry with the strictly
    /// smallest time in place 0, the nested branch puts the smallest of the other three in place 1,
    /// and the innermost comparison orders the last two. Example with tiempos {80, 75, 90, 85}: the
    /// entry-1 branch takes place 0 with 75, entry 0 takes place 1 with 80, and since 90 is not
    /// below 85, entry 3 takes place 2 and entry 2 takes place 3. The result is 75, 80, 85, 90.
    /// </summary>
    private void ordena_arrays(float[] listap) {
        // Entry 0 has the lowest total; the three inner branches decide which of entries 1, 2 and
        // 3 comes second.
        if (Globale.tiempos[0] < Globale.tiempos[1] && Globale.tiempos[0] < Globale.tiempos[2] && Globale.tiempos[0] < Globale.tiempos[3])
        {
            // Every block like this copies car, name, time, points and prize of one entry
            // together, so a ranked row never mixes data from two entries.
            Globale.coches_orden[0] = Globale.coches[0];
            Globale.nombres_orden[0] = Globale.nombres[0];
            Globale.tiempos_orden[0] = Globale.tiempos[0];
            Globale.puntos_orden[0] = Globale.puntos[0];
            Globale.premios_orden[0] = Globale.premios[0];
            // Entry 1 comes second, so the comparison of entries 2 and 3 fills places 2 and 3.
            if (Globale.tiempos[1] < Globale.tiempos[2] && Globale.tiempos[1] < Globale.tiempos[3])
            {
                Globale.coches_orden[1] = Globale.coches[1];
                Globale.nombres_orden[1] = Globale.nombres[1];
                Globale.tiempos_orden[1] = Globale.tiempos[1];
                Globale.puntos_orden[1] = Globale.puntos[1];
                Globale.premios_orden[1] = Globale.premios[1];
                // Entries 0 and 1 already hold places 0 and 1, so one comparison settles the last
                // two.
                if (Globale.tiempos[2] < Globale.tiempos[3])
                {
                    Globale.coches_orden[2] = Globale.coches[2];
                    Globale.nombres_orden[2] = Globale.nombres[2];
                    Globale.tiempos_orden[2] = Globale.tiempos[2];
                    Globale.puntos_orden[2] = Globale.puntos[2];
                    Globale.premios_orden[2] = Globale.premios[2];
                    Globale.coches_orden[3] = Globale.coches[3];
                    Globale.nombres_orden[3] = Globale.nombres[3];
                    Globale.tiempos_orden[3] = Globale.tiempos[3];
                    Globale.puntos_orden[3] = Globale.puntos[3];
                    Globale.premios_orden[3] = Globale.premios[3];
                }
                else
                {
                    // Entry 3 is faster than entry 2 here, so place 3 is written from index 2 and
                    // place 2 from index 3.
                    Globale.coches_orden[3] = Globale.coches[2];
                    Globale.nombres_orden[3] = Globale.nombres[2];
                    Globale.tiempos_orden[3] = Globale.tiempos[2];
                    Globale.puntos_orden[3] = Globale.puntos[2];
                    Globale.premios_orden[3] = Globale.premios[2];
                    Globale.coches_orden[2] = Globale.coches[3];
                    Globale.nombres_orden[2] = Globale.nombres[3];
                    Globale.tiempos_orden[2] = Globale.tiempos[3];
                    Globale.puntos_orden[2] = Globale.puntos[3];
                    Globale.premios_orden[2] = Globale.premios[3];
                }
            }
            else if (Globale.tiempos[2] < Globale.tiempos[1] && Globale.tiempos[2] < Globale.tiempos[3])
            {
                Globale.coches_orden[1] = Globale.coches[2];
                Globale.nombres_orden[1] = Globale.nombres[2];
                Globale.tiempos_orden[1] = Globale.tiempos[2];
                Globale.puntos_orden[1] = Globale.puntos[2];
                Globale.premios_orden[1] = Globale.premios[2];
                if (Globale.tiempos[1] < Globale.tiempos[3])
                {
                    Globale.coches_orden[2] = Globale.coches[1];
                    Globale.nombres_orden[2] = Globale.nombres[1];
                    Globale.tiempos_orden[2] = Globale.tiempos[1];
                    Globale.puntos_orden[2] = Globale.puntos[1];
                    Globale.premios_orden[2] = Globale.premios[1];
                    Globale.coches_orden[3] = Globale.coches[3];
                    Globale.nombres_orden[3] = Globale.nombres[3];
                    Globale.tiempos_orden[3] = Globale.tiempos[3];
                    Globale.puntos_orden[3] = Globale.puntos[3];
                    Globale.premios_orden[3] = Globale.premios[3];
                }
                else
                {
                    Globale.coches_orden[2] = Globale.coches[3];
                    Globale.nombres_orden[2] = Globale.nombres[3];
                    Globale.tiempos_orden[2] = Globale.tiempos[3];
                    Globale.puntos_orden[2] = Globale.puntos[3];
                    Globale.premios_orden[2] = Globale.premios[3];
                    Globale.coches_orden[3] = Globale.coches[1];
                    Globale.nombres_orden[3] = Globale.nombres[1];
                    Globale.tiempos_orden[3] = Globale.tiempos[1];
                    Globale.puntos_orden[3] = Globale.puntos[1];
                    Globale.premios_orden[3] = Globale.premios[1];
                }
            }
            else if (Globale.tiempos[3] < Globale.tiempos[1] && Globale.tiempos[3] < Globale.tiempos[2])
            {
                Globale.coches_orden[1] = Globale.coches[3];
                Globale.nombres_orden[1] = Globale.nombres[3];
                Globale.tiempos_orden[1] = Globale.tiempos[3];
                Globale.puntos_orden[1] = Globale.puntos[3];
                Globale.premios_orden[1] = Globale.premios[3];
                if (Globale.tiempos[1] < Globale.tiempos[2])
                {
                    Globale.coches_orden[2] = Globale.coches[1];
                    Globale.nombres_orden[2] = Globale.nombres[1];
                    Globale.tiempos_orden[2] = Globale.tiempos[1];
                    Globale.puntos_orden[2] = Globale.puntos[1];
                    Globale.premios_orden[2] = Globale.premios[1];
                    Globale.coches_orden[3] = Globale.coches[2];
                    Globale.nombres_orden[3] = Globale.nombres[2];
                    Globale.tiempos_orden[3] = Globale.tiempos[2];
                    Globale.puntos_orden[3] = Globale.puntos[2];
                    Globale.premios_orden[3] = Globale.premios[2];
                }
                else
                {
                    Globale.coches_orden[2] = Globale.coches[2];
                    Globale.nombres_orden[2] = Globale.nombres[2];
                    Globale.tiempos_orden[2] = Globale.tiempos[2];
                    Globale.puntos_orden[2] = Globale.puntos[2];
                    Globale.premios_orden[2] = Globale.premios[2];
                    Globale.coches_orden[3] = Globale.coches[1];
                    Globale.nombres_orden[3] = Globale.nombres[1];
                    Globale.tiempos_orden[3] = Globale.tiempos[1];
                    Globale.puntos_orden[3] = Globale.puntos[1];
                    Globale.premios_orden[3] = Globale.premios[1];
                }
            }
        }
        else if (Globale.tiempos[1] < Globale.tiempos[2] && Globale.tiempos[1] < Globale.tiempos[3] && Globale.tiempos[1] < Globale.tiempos[0])
        {
            Globale.coches_orden[0] = Globale.coches[1];
            Globale.nombres_orden[0] = Globale.nombres[1];
            Globale.tiempos_orden[0] = Globale.tiempos[1];
            Globale.puntos_orden[0] = Globale.puntos[1];
            Globale.premios_orden[0] = Globale.premios[1];
            if (Globale.tiempos[2] < Globale.tiempos[3] && Globale.tiempos[2] < Globale.tiempos[0])
            {
                Globale.coches_orden[1] = Globale.coches[2];
                Globale.nombres_orden[1] = Globale.nombres[2];
                Globale.tiempos_orden[1] = Globale.tiempos[2];
                Globale.puntos_orden[1] = Globale.puntos[2];
                Globale.premios_orden[1] = Globale.premios[2];
                if (Globale.tiempos[3] < Globale.tiempos[0])
                {
                    Globale.coches_orden[2] = Globale.coches[3];
                    Globale.nombres_orden[2] = Globale.nombres[3];
                    Globale.tiempos_orden[2] = Globale.tiempos[3];
                    Globale.puntos_orden[2] = Globale.puntos[3];
                    Globale.premios_orden[2] = Globale.premios[3];
                    Globale.coches_orden[3] = Globale.coches[0];
                    Globale.nombres_orden[3] = Globale.nombres[0];
                    Globale.tiempos_orden[3] = Globale.tiempos[0];
                    Globale.puntos_orden[3] = Globale.puntos[0];
                    Globale.premios_orden[3] = Globale.premios[0];
                }
                else
                {
                    Globale.coches_orden[2] = Globale.coches[0];
                    Globale.nombres_orden[2] = Globale.nombres[0];
                    Globale.tiempos_orden[2] = Globale.tiempos[0];
                    Globale.puntos_orden[2] = Globale.puntos[0];
                    Globale.premios_orden[2] = Globale.premios[0];
                    Globale.coches_orden[3] = Globale.coches[3];
                    Globale.nombres_orden[3] = Globale.nombres[3];
                    Globale.tiempos_orden[3] = Globale.tiempos[3];
                    Globale.puntos_orden[3] = Globale.puntos[3];
                    Globale.premios_orden[3] = Globale.premios[3];
                }
            }
            else if (Globale.tiempos[3] < Globale.tiempos[2] && Globale.tiempos[3] < Globale.tiempos[0])
            {
                Globale.coches_orden[1] = Globale.coches[3];
                Globale.nombres_orden[1] = Globale.nombres[3];
                Globale.tiempos_orden[1] = Globale.tiempos[3];
                Globale.puntos_orden[1] = Globale.puntos[3];
                Globale.premios_orden[1] = Globale.premios[3];
                if (Globale.tiempos[2] < Globale.tiempos[0])
                {
                    Globale.coches_orden[2] = Globale.coches[2];
                    Globale.nombres_orden[2] = Globale.nombres[2];
                    Globale.tiempos_orden[2] = Globale.tiempos[2];
                    Globale.puntos_orden[2] = Globale.puntos[2];
                    Globale.premios_orden[2] = Globale.premios[2];
                    Globale.coches_orden[3] = Globale.coches[0];
                    Globale.nombres_orden[3] = Globale.nombres[0];
                    Globale.tiempos_orden[3] = Globale.tiempos[0];
                    Globale.puntos_orden[3] = Globale.puntos[0];
                    Globale.premios_orden[3] = Globale.premios[0];
                }
                else
                {
                    Globale.coches_orden[2] = Globale.coches[0];
                    Globale.nombres_orden[2] = Globale.nombres[0];
                    Globale.tiempos_orden[2] = Globale.tiempos[0];
                    Globale.puntos_orden[2] = Globale.puntos[0];
                    Globale.premios_orden[2] = Globale.premios[0];
                    Globale.coches_orden[3] = Globale.coches[2];
                    Globale.nombres_orden[3] = Globale.nombres[2];
                    Globale.tiempos_orden[3] = Globale.tiempos[2];
                    Globale.puntos_orden[3] = Globale.puntos[2];
                    Globale.premios_orden[3] = Globale.premios[2];
                }
            }
            else if (Globale.tiempos[0] < Globale.tiempos[3] && Globale.tiempos[0] < Globale.tiempos[2])
            {
                Globale.coches_orden[1] = Globale.coches[0];
                Globale.nombres_orden[1] = Globale.nombres[0];
                Globale.tiempos_orden[1] = Globale.tiempos[0];
                Globale.puntos_orden[1] = Globale.puntos[0];
                Globale.premios_orden[1] = Globale.premios[0];
                if (Globale.tiempos[2] < Globale.tiempos[3])
                {
                    Globale.coches_orden[2] = Globale.coches[2];
                    Globale.nombres_orden[2] = Globale.nombres[2];
                    Globale.tiempos_orden[2] = Globale.tiempos[2];
                    Globale.puntos_orden[2] = Globale.puntos[2];
                    Globale.premios_orden[2] = Globale.premios[2];
                    Globale.coches_orden[3] = Globale.coches[3];
                    Globale.nombres_orden[3] = Globale.nombres[3];
                    Globale.tiempos_orden[3] = Globale.tiempos[3];
                    Globale.puntos_orden[3] = Globale.puntos[3];
                    Globale.premios_orden[3] = Globale.premios[3];
                }
                else
                {
                    Globale.coches_orden[2] = Globale.coches[3];
                    Globale.nombres_orden[2] = Globale.nombres[3];
                    Globale.tiempos_orden[2] = Globale.tiempos[3];
                    Globale.puntos_orden[2] = Globale.puntos[3];
                    Globale.premios_orden[2] = Globale.premios[3];
                    Globale.coches_orden[3] = Globale.coches[2];
                    Globale.nombres_orden[3] = Globale.nombres[2];
                    Globale.tiempos_orden[3] = Globale.tiempos[2];
                    Globale.puntos_orden[3] = Globale.puntos[2];
                    Globale.premios_orden[3] = Globale.premios[2];
                }
            }
        }
        else if (Globale.tiempos[2] < Globale.tiempos[3] && Globale.tiempos[2] < Globale.tiempos[0] && Globale.tiempos[2] < Globale.tiempos[1])
        {
            Globale.coches_orden[0] = Globale.coches[2];
            Globale.nombres_orden[0] = Globale.nombres[2];
            Globale.tiempos_orden[0] = Globale.tiempos[2];
            Globale.puntos_orden[0] = Globale.puntos[2];
            Globale.premios_orden[0] = Globale.premios[2];
            if (Globale.tiempos[3] < Globale.tiempos[0] && Globale.tiempos[3] < Globale.tiempos[1])
            {
                Globale.coches_orden[1] = Globale.coches[3];
                Globale.nombres_orden[1] = Globale.nombres[3];
                Globale.tiempos_orden[1] = Globale.tiempos[3];
                Globale.puntos_orden[1] = Globale.puntos[3];
                Globale.premios_orden[1] = Globale.premios[3];
                if (Globale.tiempos[0] < Globale.tiempos[1])
                {
                    Globale.coches_orden[2] = Globale.coches[0];
                    Globale.nombres_orden[2] = Globale.nombres[0];
                    Globale.tiempos_orden[2] = Globale.tiempos[0];
                    Globale.puntos_orden[2] = Globale.puntos[0];
                    Globale.premios_orden[2] = Globale.premios[0];
                    Globale.coches_orden[3] = Globale.coches[1];
                    Globale.nombres_orden[3] = Globale.nombres[1];
                    Globale.tiempos_orden[3] = Globale.tiempos[1];
                    Globale.puntos_orden[3] = Globale.puntos[1];
                    Globale.premios_orden[3] = Globale.premios[1];
                }
                else
                {
                    Globale.coches_orden[2] = Globale.coches[1];
                    Globale.nombres_orden[2] = Globale.nombres[1];
                    Globale.tiempos_orden[2] = Globale.tiempos[1];
                    Globale.puntos_orden[2] = Globale.puntos[1];
                    Globale.premios_orden[2] = Globale.premios[1];
                    Globale.coches_orden[3] = Globale.coches[0];
                    Globale.nombres_orden[3] = Globale.nombres[0];
                    Globale.tiempos_orden[3] = Globale.tiempos[0];
                    Globale.puntos_orden[3] = Globale.puntos[0];
                    Globale.premios_orden[3] = Globale.premios[0];
                }
            }
            else if (Globale.tiempos[0] < Globale.tiempos[1] && Globale.tiempos[0] < Globale.tiempos[3])
            {
                Globale.coches_orden[1] = Globale.coches[0];
                Globale.nombres_orden[1] = Globale.nombres[0];
                Globale.tiempos_orden[1] = Globale.tiempos[0];
                Globale.puntos_orden[1] = Globale.puntos[0];
                Globale.premios_orden[1] = Globale.premios[0];
                if (Globale.tiempos[3] < Globale.tiempos[1])
                {
                    Globale.coches_orden[2] = Globale.coches[3];
                    Globale.nombres_orden[2] = Globale.nombres[3];
                    Globale.tiempos_orden[2] = Globale.tiempos[3];
                    Globale.puntos_orden[2] = Globale.puntos[3];
                    Globale.premios_orden[2] = Globale.premios[3];
                    Globale.coches_orden[3] = Globale.coches[1];
                    Globale.nombres_orden[3] = Globale.nombres[1];
                    Globale.tiempos_orden[3] = Globale.tiempos[1];
                    Globale.puntos_orden[3] = Globale.puntos[1];
                    Globale.premios_orden[3] = Globale.premios[1];
                }
                else
                {
                    Globale.coches_orden[2] = Globale.coches[1];
                    Globale.nombres_orden[2] = Globale.nombres[1];
                    Globale.tiempos_orden[2] = Globale.tiempos[1];
                    Globale.puntos_orden[2] = Globale.puntos[1];
                    Globale.premios_orden[2] = Globale.premios[1];
                    Globale.coches_orden[3] = Globale.coches[3];
                    Globale.nombres_orden[3] = Globale.nombres[3];
                    Globale.tiempos_orden[3] = Globale.tiempos[3];
                    Globale.puntos_orden[3] = Globale.puntos[3];
                    Globale.premios_orden[3] = Globale.premios[3];
                }
            }
            else if (Globale.tiempos[1] < Globale.tiempos[0] && Globale.tiempos[1] < Globale.tiempos[3])
            {
                Globale.coches_orden[1] = Globale.coches[1];
                Globale.nombres_orden[1] = Globale.nombres[1];
                Globale.tiempos_orden[1] = Globale.tiempos[1];
                Globale.puntos_orden[1] = Globale.puntos[1];
                Globale.premios_orden[1] = Globale.premios[1];
                if (Globale.tiempos[3] < Globale.tiempos[0])
                {
                    Globale.coches_orden[2] = Globale.coches[3];
                    Globale.nombres_orden[2] = Globale.nombres[3];
                    Globale.tiempos_orden[2] = Globale.tiempos[3];
                    Globale.puntos_orden[2] = Globale.puntos[3];
                    Globale.premios_orden[2] = Globale.premios[3];
                    Globale.coches_orden[3] = Globale.coches[0];
                    Globale.nombres_orden[3] = Globale.nombres[0];
                    Globale.tiempos_orden[3] = Globale.tiempos[0];
                    Globale.puntos_orden[3] = Globale.puntos[0];
                    Globale.premios_orden[3] = Globale.premios[0];
                }
                else
                {
                    Globale.coches_orden[2] = Globale.coches[0];
                    Globale.nombres_orden[2] = Globale.nombres[0];
                    Globale.tiempos_orden[2] = Globale.tiempos[0];
                    Globale.puntos_orden[2] = Globale.puntos[0];
                    Globale.premios_orden[2] = Globale.premios[0];
                    Globale.coches_orden[3] = Globale.coches[3];
                    Globale.nombres_orden[3] = Globale.nombres[3];
                    Globale.tiempos_orden[3] = Globale.tiempos[3];
                    Globale.puntos_orden[3] = Globale.puntos[3];
                    Globale.premios_orden[3] = Globale.premios[3];
                }
            }
        }
        else if (Globale.tiempos[3] < Globale.tiempos[0] && Globale.tiempos[3] < Globale.tiempos[1] && Globale.tiempos[3] < Globale.tiempos[2])
        {
            Globale.coches_orden[0] = Globale.coches[3];
            Globale.nombres_orden[0] = Globale.nombres[3];
            Globale.tiempos_orden[0] = Globale.tiempos[3];
            Globale.puntos_orden[0] = Globale.puntos[3];
            Globale.premios_orden[0] = Globale.premios[3];
            if (Globale.tiempos[0] < Globale.tiempos[1] && Globale.tiempos[0] < Globale.tiempos[2])
            {
                Globale.coches_orden[1] = Globale.coches[0];
                Globale.nombres_orden[1] = Globale.nombres[0];
                Globale.tiempos_orden[1] = Globale.tiempos[0];
                Globale.puntos_orden[1] = Globale.puntos[0];
                Globale.premios_orden[1] = Globale.premios[0];
                if (Globale.tiempos[1] < Globale.tiempos[2])
                {
                    Globale.coches_orden[2] = Globale.coches[1];
                    Globale.nombres_orden[2] = Globale.nombres[1];
                    Globale.tiempos_orden[2] = Globale.tiempos[1];
                    Globale.puntos_orden[2] = Globale.puntos[1];
                    Globale.premios_orden[2] = Globale.premios[1];
                    Globale.coches_orden[3] = Globale.coches[2];
                    Globale.nombres_orden[3] = Globale.nombres[2];
                    Globale.tiempos_orden[3] = Globale.tiempos[2];
                    Globale.puntos_orden[3] = Globale.puntos[2];
                    Globale.premios_orden[3] = Globale.premios[2];
                }
                else
                {
                    Globale.coches_orden[2] = Globale.coches[2];
                    Globale.nombres_orden[2] = Globale.nombres[2];
                    Globale.tiempos_orden[2] = Globale.tiempos[2];
                    Globale.puntos_orden[2] = Globale.puntos[2];
                    Globale.premios_orden[2] = Globale.premios[2];
                    Globale.coches_orden[3] = Globale.coches[1];
                    Globale.nombres_orden[3] = Globale.nombres[1];
                    Globale.tiempos_orden[3] = Globale.tiempos[1];
                    Globale.puntos_orden[3] = Globale.puntos[1];
                    Globale.premios_orden[3] = Globale.premios[1];
                }
            }
            else if (Globale.tiempos[1] < Globale.tiempos[0] && Globale.tiempos[1] < Globale.tiempos[2])
            {
                Globale.coches_orden[1] = Globale.coches[1];
                Globale.nombres_orden[1] = Globale.nombres[1];
                Globale.tiempos_orden[1] = Globale.tiempos[1];
                Globale.puntos_orden[1] = Globale.puntos[1];
                Globale.premios_orden[1] = Globale.premios[1];
                if (Globale.tiempos[0] < Globale.tiempos[2])
                {
                    Globale.coches_orden[2] = Globale.coches[0];
                    Globale.nombres_orden[2] = Globale.nombres[0];
                    Globale.tiempos_orden[2] = Globale.tiempos[0];
                    Globale.puntos_orden[2] = Globale.puntos[0];
                    Globale.premios_orden[2] = Globale.premios[0];
                    Globale.coches_orden[3] = Globale.coches[2];
                    Globale.nombres_orden[3] = Globale.nombres[2];
                    Globale.tiempos_orden[3] = Globale.tiempos[2];
                    Globale.puntos_orden[3] = Globale.puntos[2];
                    Globale.premios_orden[3] = Globale.premios[2];
                }
                else
                {
                    Globale.coches_orden[2] = Globale.coches[2];
                    Globale.nombres_orden[2] = Globale.nombres[2];
                    Globale.tiempos_orden[2] = Globale.tiempos[2];
                    Globale.puntos_orden[2] = Globale.puntos[2];
                    Globale.premios_orden[2] = Globale.premios[2];
                    Globale.coches_orden[3] = Globale.coches[0];
                    Globale.nombres_orden[3] = Globale.nombres[0];
                    Globale.tiempos_orden[3] = Globale.tiempos[0];
                    Globale.puntos_orden[3] = Globale.puntos[0];
                    Globale.premios_orden[3] = Globale.premios[0];
                }
            }
            else if (Globale.tiempos[2] < Globale.tiempos[1] && Globale.tiempos[2] < Globale.tiempos[0])
            {
                Globale.coches_orden[1] = Globale.coches[2];
                Globale.nombres_orden[1] = Globale.nombres[2];
                Globale.tiempos_orden[1] = Globale.tiempos[2];
                Globale.puntos_orden[1] = Globale.puntos[2];
                Globale.premios_orden[1] = Globale.premios[2];
                if (Globale.tiempos[1] < Globale.tiempos[0])
                {
                    Globale.coches_orden[2] = Globale.coches[1];
                    Globale.nombres_orden[2] = Globale.nombres[1];
                    Globale.tiempos_orden[2] = Globale.tiempos[1];
                    Globale.puntos_orden[2] = Globale.puntos[1];
                    Globale.premios_orden[2] = Globale.premios[1];
                    Globale.coches_orden[3] = Globale.coches[0];
                    Globale.nombres_orden[3] = Globale.nombres[0];
                    Globale.tiempos_orden[3] = Globale.tiempos[0];
                    Globale.puntos_orden[3] = Globale.puntos[0];
                    Globale.premios_orden[3] = Globale.premios[0];
                }
                else
                {
                    Globale.coches_orden[2] = Globale.coches[0];
                    Globale.nombres_orden[2] = Globale.nombres[0];
                    Globale.tiempos_orden[2] = Globale.tiempos[0];
                    Globale.puntos_orden[2] = Globale.puntos[0];
                    Globale.premios_orden[2] = Globale.premios[0];
                    Globale.coches_orden[3] = Globale.coches[1];
                    Globale.nombres_orden[3] = Globale.nombres[1];
                    Globale.tiempos_orden[3] = Globale.tiempos[1];
                    Globale.puntos_orden[3] = Globale.puntos[1];
                    Globale.premios_orden[3] = Globale.premios[1];
                }
            }
        }
    }

    /// <summary>
    /// Adds each entry's time for the stage just run to its total in Globale.tiempos. Entry 0 adds
    /// Globale.tiempoCarrera, while entries 1 to 3 all start from Globale.tiempo_tramo[5], and
    /// entries 2 and 3 add a random extra. Unity's float Random.Range includes both bounds, so
    /// entry 2 gains between 0.69 and 9.62 seconds more than entry 1.
    /// </summary>
    private void establece_tiempos_sin_orden() {

        // Index 0 is the only entry that uses tiempoCarrera rather than the shared tiempo_tramo[5]
        // value.
        Globale.tiempos[0] = Globale.tiempos[0] + Globale.tiempoCarrera;
        // Entry 1 gets exactly tiempo_tramo[5] with no random part, so its time for this stage is
        // never above that of entries 2 or 3.
        Globale.tiempos[1] = Globale.tiempos[1] + Globale.tiempo_tramo[5];
        // Example: with tiempo_tramo[5] at 60 and a draw of 2.5, entry 2's total grows by 62.5
        // seconds this stage.
        Globale.tiempos[2] = Globale.tiempos[2] + Globale.tiempo_tramo[5] + Random.Range(0.69f, 9.62f);
        // Slot 3 has a higher lower bound, so on a single stage it is always at least 1.69 s slower
        // than the base time. It still can overtake slot 2, because the two ranges overlap.
        Globale.tiempos[3] = Globale.tiempos[3] + Globale.tiempo_tramo[5] + Random.Range(1.69f, 9.62f);
    }

    // Update is called once per frame
    void Update () {
        // Spins the target on every frame while this screen is active.
        rotacion();
	}

    /// <summary>
    /// Copies the ranked *_orden arrays back over the base arrays, so afterwards index 0 of each
    /// base array holds the entry in first place, index 1 the second, and so on. The next stage's
    /// additions in establece_tiempos_sin_orden therefore go by standings position.
    /// </summary>
    private void reestablece_arrays() {
        // One pass copies all five values per index, which keeps the parallel arrays aligned.
        for (int y = 0; y < 4; y++)
        {
            Globale.coches[y] = Globale.coches_orden[y];
            Globale.nombres[y] = Globale.nombres_orden[y];
            Globale.tiempos[y] = Globale.tiempos_orden[y];
            Globale.puntos[y] = Globale.puntos_orden[y];
            Globale.premios[y] = Globale.premios_orden[y];
        }

        for (int z = 0; z < 4; z++)
        {
            Globale.coches_orden[3] = 0;
            Globale.nombres_orden[3] = string.Empty;
            Globale.tiempos_orden[3] = 0;
            Globale.puntos_orden[3] = 0;
            Globale.premios_orden[3] = 0;
        }
    }

    /// <summary>
    /// Leaves the standings. The arrays are committed first; then a stage counter below 3 shows the
    /// loading panel and starts the delayed scene load, while 3 or more ends the tournament.
    /// </summary>
    public void OnNext() {
        // Must come before any scene load. ordena_arrays rebuilds the ranked arrays from the base
        // arrays, so without this copy the next standings would start from the old base values and
        // lose this stage's times, points and prizes.
        reestablece_arrays();

        if (Globale.etapa < 3)
        {
            // The panel is activated before the two-second wait, so it is visible during the delay
            // and the asynchronous load.
            loading.SetActive(true);
            WaitCarrera(2f);
        }
        else
        {
            // Resets the counter to 0 before leaving; the next call of _wait would raise it to 1
            // and load "Game".
            Globale.etapa = 0;
            // LoadScene here is synchronous, unlike the LoadSceneAsync calls in _wait.
            SceneManager.LoadScene("FinTorneo");
        }
                
    }

    /// <summary>
    /// Entry point for the delay. The coroutine runs on this MonoBehaviour, so Unity stops it if
    /// this object is destroyed or deactivated before the wait ends.
    /// </summary>
    public void WaitCarrera(float seconds)
    {
        StartCoroutine(_wait(seconds));
    }

    /// <summary>
    /// Waits, then raises Globale.etapa by one and loads the scene for the new value: 1 loads
    /// "Game", 2 loads "Game2", 3 loads "Game3". OnNext starts it only while etapa is below 3, so a
    /// counter of 0, 1 or 2 lands on one of these cases.
    /// </summary>
    IEnumerator _wait(float time)
    {
        // WaitForSeconds counts scaled time, so a Time.timeScale of 0 holds the wait until the
        // scale changes.
        yield return new WaitForSeconds(time);

        // The counter is raised only after the wait, so for those two seconds etapa still holds
        // the value Start used to pick the header text.
        Globale.etapa = Globale.etapa + 1;

        if (Globale.etapa == 1) 
        {
            SceneManager.LoadSceneAsync("Game");
        }
        else if (Globale.etapa == 2) 
        {
            SceneManager.LoadSceneAsync("Game2");
        }
        else if (Globale.etapa == 3)
        {
            SceneManager.LoadSceneAsync("Game3");
        }
    }

    /// <summary>
    /// Sets the sprite for car number num. Numbers outside 1 to 6, such as 0, leave the image's
    /// current sprite unchanged.
    /// </summary>
    private void establece_ima_coche(Image im, int num) {
        switch (num)
        {
            case 1:
                im.sprite = c1;
                break;
            case 2:
                im.sprite = c2;
                break;
            case 3:
                im.sprite = c3;
                break;
            case 4:
                im.sprite = c4;
                break;
            case 5:
                im.sprite = c5;
                break;
            case 6:
                im.sprite = c6;
                break;
        }
    }

    /// <summary>
    /// Formats seconds as minutes:seconds:milliseconds. Example: 125.4567 gives minutes floor(2.09)
    /// = 2, seconds floor(5.4567) = 5 and fraction floor(125456.7) % 1000 = 456, so the result is
    /// "02:05:456". Float rounding can shift the last millisecond digit.
    /// </summary>
    private string formato_tiempo(float tiempo)
    {
        var minutes = Mathf.Floor(tiempo / 60);
        var seconds = Mathf.Floor(tiempo % 60);
        // The whole value times 1000, then the remainder by 1000, keeps only the fractional part
        // of the seconds as milliseconds.
        var fraction = Mathf.Floor(tiempo * 1000);
        fraction = fraction % 1000;

        // The 00 and 000 formats pad with leading zeros but set only a minimum width, so 100
        // minutes or more print with three digits. Mathf.Floor gives whole numbers, so no decimals
        // appear.
        return string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, fraction);
    }
		
	/// <summary>
	/// Fills the four rows from the ranked arrays and awards 12, 9, 6 and 1 points and 100, 50, 25
	/// and 10 prize to places 1 to 4. Each award is an assignment inside the string concatenation,
	/// so it stores the new total in the *_orden array and also shows that total, not the award
	/// alone. Each call adds the awards again.
	/// </summary>
	private void establece_datos() {
		/*primero*/
		pos1.text = "1";
		// Car images come from coches_orden, so the car number has moved with its entry through
		// the sort.
		establece_ima_coche(ima1, Globale.coches_orden[0]);
		nom1.text = Globale.nombres_orden[0];
		time1.text = formato_tiempo (Globale.tiempos_orden[0]);
		// Example: an entry that had 20 points and finishes first stores and shows 32.
		puntos1.text = string.Empty + (Globale.puntos_orden[0] = Globale.puntos_orden [0] + 12);
		premio1.text = string.Empty + (Globale.premios_orden [0] = Globale.premios_orden [0] + 100);
		/*segundo*/
		pos2.text = "2";
		establece_ima_coche(ima2, Globale.coches_orden[1]);
		nom2.text = Globale.nombres_orden[1];
		time2.text = formato_tiempo (Globale.tiempos_orden[1]);
		puntos2.text = string.Empty + (Globale.puntos_orden[1] = Globale.puntos_orden [1] + 9);
		premio2.text = string.Empty + (Globale.premios_orden [1] = Globale.premios_orden [1] + 50);
		/*tercero*/
		pos3.text = "3";
		establece_ima_coche(ima3, Globale.coches_orden[2]);
		nom3.text = Globale.nombres_orden[2];
		time3.text = formato_tiempo (Globale.tiempos_orden[2]);
		puntos3.text = string.Empty + (Globale.puntos_orden[2] = Globale.puntos_orden [2] + 6);
		premio3.text = string.Empty + (Globale.premios_orden [2] = Globale.premios_orden [2] + 25);
		/*cuarto*/
		pos4.text = "4";
		establece_ima_coche(ima4, Globale.coches_orden[3]);
		nom4.text = Globale.nombres_orden[3];
		time4.text = formato_tiempo (Globale.tiempos_orden[3]);
		// Last place still gains 1 point and 10 prize.
		puntos4.text = string.Empty + (Globale.puntos_orden[3] = Globale.puntos_orden [3] + 1);
		premio4.text = string.Empty + (Globale.premios_orden [3] = Globale.premios_orden [3] + 10);
	}

    /// <summary>
    /// Turns target by 1440 degrees per second around Vector3.back, which is four full turns each
    /// second. Scaling by Time.deltaTime keeps that speed the same at any frame rate.
    /// </summary>
    private void rotacion() {
        target.Rotate(Vector3.back, 1440f * Time.deltaTime);
    }
}
