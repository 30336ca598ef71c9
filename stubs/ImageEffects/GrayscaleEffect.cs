// Stand-in for the Standard Assets' GrayscaleEffect image effect (used by CameraControl); it draws nothing.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour
{
}
