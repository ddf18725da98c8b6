/*
 * Memberless Unity PropertyAttribute that serves only as a marker on fields.
 */
using UnityEngine;

namespace FenreTec {
	public class FlagsProperty : PropertyAttribute {}
}
