/*
 * Delegates returning enumerators; InvokeAllMembers yields the parameterless one's members in
 * turn.
 */
using System.Collections;

namespace ElleLia.Helpers
{
	#region Delegates

	public delegate IEnumerator IEnumeratorDelegate();
	public delegate IEnumerator IEnumeratorDelegate<in T>(T obj);

	#endregion
}
