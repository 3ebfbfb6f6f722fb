/*
 * Plain data holder: one integer defaulting to zero, eighteen nullable integers left null until
 * assigned, and six integers defaulting to -1.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace A
{
	public class MatchArbitrary {
		public int ebw = 0;
		/// <summary>
		/// Null here stays distinct from zero, so an unassigned value can be told apart from a real
		/// zero.
		/// </summary>
		public int? ebx = null;
		public int? eby = null;
		public int? ebz = null;
		public int? eca = null;
		public int? ecb = null;
		public int? ecc = null;
		public int? ecd = null;
		public int? ece = null;
		public int? ecf = null;
		public int? ecg = null;
		public int? ech = null;
		public int? eci = null;
		public int? ecj = null;
		public int? eck = null;
		public int? ecl = null;
		public int? ecm = null;
		public int? ecn = null;
		public int? eco = null;
		/// <summary>
		/// These six start at -1, not 0 or null.
		/// </summary>
		public int ecp= -1;
		public int ecq= -1;
		public int ecr= -1;
		public int ecs= -1;
		public int ect= -1;
		public int ecu= -1;
	}
}
