/*
 * Declares a component class with no members of its own that derives from MonoSingleton of itself;
 * none of the imported plugin namespaces are used in its empty body.
 */
using UnityEngine;
using UnionAssets.FLE;
using SA.Android;
using SA.Android.GMS.Leaderboards;
using SA.Android.GMS.Achievements;
using SA.Android.GMS.Saved;
using SA.Android.GMS.Snapshots;
using SA.Android.GMS.Events;
using SA.Android.GMS.Game;
using SA.Android.GMS.Quests;
using SA.Common.Data;
using SA.Android.Sharing;

public class jGooglePlayManager : MonoSingleton<jGooglePlayManager>
{
}
