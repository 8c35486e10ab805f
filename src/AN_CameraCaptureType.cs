using UnityEngine;


/**
 * Provides flags to configure how images are returned when the user goes
 * to the camera to gather a photo.
 */
public enum AN_CameraCaptureType
{
	/// <summary>
	/// Thumbnail is 0, so it is the default for an unset field.
	/// </summary>
	Thumbnail, //less memory and will be a smaller dimension
	FullSizePhoto
}
