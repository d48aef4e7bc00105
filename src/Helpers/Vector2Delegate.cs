/*
 * Delegates returning Vector2; InvokeAllMembers combines the parameterless one's members
 * componentwise.
 */
using UnityEngine;

namespace ElleLia.Helpers
{
	#region Delegates

	public delegate Vector2 Vector2Delegate();
	public delegate Vector2 Vector2Delegate<in T>(T obj);

	#endregion
}
