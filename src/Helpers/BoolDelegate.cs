/*
 * Predicate delegates, plus the rule InvokeAllMembers uses to combine their members' results.
 */
namespace ElleLia.Helpers
{
	#region Delegates

	public delegate bool BoolDelegate();
	public delegate bool BoolDelegate<in T>(T obj);

	public enum BoolDelegateOperation
	{
		AllTrue,
		AllFalse
	}

	#endregion
}
