/*
 * Log levels ordered by severity, so a higher number means a more severe level.
 */
using UnityEngine;



public enum GPLogLevel
{
	VERBOSE = 0,
	INFO = 1,
	WARNING = 2,
	ERROR = 3
}
