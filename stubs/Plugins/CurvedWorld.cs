// Stand-in for the Curved World shader package's global controller (VacuumShaders.CurvedWorld): a
// component the host puts in the scene, reachable through the static `get`, holding the bend value.
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
	public class CurvedWorld_GlobalController : MonoBehaviour
	{
		public static CurvedWorld_GlobalController get;

		public float _V_CW_Y_Bend_Size_GLOBAL;

		void Awake()
		{
			get = this;
		}
	}
}
