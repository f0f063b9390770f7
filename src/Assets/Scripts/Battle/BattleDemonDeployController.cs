/*
 * An empty MonoBehaviour with no members or behaviour of its own.
 */
using UnityEngine;

public class BattleDemonDeployController : MonoBehaviour {
}
