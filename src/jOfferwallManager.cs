/*
 * Defines three compile symbols and declares an empty component class derived from MonoSingleton.
 */
#define USE_RELEASE_BATCH
#define TRAND_AD

#define USE_REDEEM

using System.Security.Cryptography;
using UnityEngine;
using System.Xml.Serialization;


public class jOfferwallManager : MonoSingleton<jOfferwallManager>
{
}
