// Stand-in for 2D Toolkit's tk2dCamera (tk2d): the pixel-perfect camera's native resolution.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public int nativeResolutionWidth = 960;
	public int nativeResolutionHeight = 640;
}
