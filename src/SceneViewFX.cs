/*
 * Empty camera component that also runs in edit mode.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class SceneViewFX : MonoBehaviour {

}
