/*
 * Empty component whose attribute makes Unity require a Renderer.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]

public class CsHideOnDistance : MonoBehaviour {


}
