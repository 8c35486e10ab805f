/*
 * HTTP verbs for requests, fixed as GET 0, POST 1 and DELETE 2.
 */
using UnityEngine;


public enum FB_HttpMethod
{
	GET			= 0,
	POST		= 1,
	DELETE		= 2
}
