/*
 * Empty component with an explicit parameterless constructor and no behavior.
 */
using UnityEngine;

public class RendererLayer : MonoBehaviour
{
	public RendererLayer(){}
}
