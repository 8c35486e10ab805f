/*
 * Image formats for camera output, implicitly numbered 0 for JPG and 1 for PNG.
 */
using UnityEngine;



public enum AndroidCameraImageFormat
{
	JPG,
	PNG
}
