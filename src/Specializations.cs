/*
 * Scene component holding the specialization array that Specialization.Initialize finds and
 * indexes by currency.
 */
using UnityEngine;

public class Specializations : MonoBehaviour {
   public Specialization[] PlayerSpecializations ;
}
