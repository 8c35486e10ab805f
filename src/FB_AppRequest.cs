/*
 * Request action and request state enums, both numbered by declaration order from 0.
 */
using UnityEngine;


public enum FB_RequestActionType
{
	Send,
	AskFor,
	Turn,
	Undefined
}


public enum FB_AppRequestState
{
	Pending,
	Deleted
}
